/*
 * Routes the lite review-and-action page by investigation id, re-renders on any view-model
 * property change, initialises the view model once with that id, and disposes it with the page.
 */
using System;
using System.Threading.Tasks;
using Comet.Common;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.CometLite.ReviewAndAction
{
    [HasInvestigationPermissions]
    [Layout(typeof(CometLiteLayout))]
    [Route("/review-and-action-lite/{InvestigationId:guid}")]
    public partial class ReviewAndAction : IDisposable
    {
        [Inject]
        private ReviewAndActionViewModel ViewModel { get; set; }
        
        [Parameter]
        public Guid InvestigationId { get; set; }
       
        protected override async Task OnInitializedAsync()
        {
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
            await ViewModel.InitAsync(InvestigationId);
        }

        public void Dispose() => ViewModel.Dispose();
    }
}
