/*
 * Routable CometLite action tracker page that re-renders on each view model PropertyChanged and
 * initializes the view model with the route's investigation id.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Threading.Tasks;
using Comet.Common;



namespace Comet.Application.CometLite.ActionTracker
{
    [HasInvestigationPermissions]
    [Layout(typeof(CometLiteLayout))]
    [Route("/action-tracker-lite/{InvestigationId:guid}")]
    public partial class ActionTracker : ComponentBase
    {



      
    
        [Parameter] public Guid InvestigationId { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Subscribed before InitAsync so changes during initialization re-render; InvokeAsync
            // runs StateHasChanged on the renderer's context.
            ViewModel.PropertyChanged += async (sender, e) =>
           {
               await InvokeAsync(StateHasChanged);

           };
            await ViewModel.InitAsync(InvestigationId);

        }

    }
}
