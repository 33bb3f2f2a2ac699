using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Pages
{
    [Route("/action/{ActionEntityId:guid}")]
    [Layout(typeof(Comet.Shared.MainLayout))]
    public partial class ExternalAction : ComponentBase
    {
        /// <summary>
        /// Bound from the route; the guid constraint means non-guid paths never reach this page.
        /// </summary>
        [Parameter]
        public Guid ActionEntityId { get; set; }

        [Inject]
        ViewModels.ExternalActionViewModel ViewModel { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // The view model needs the route id before GetAction runs, since the load reads
            // ActionEntityId to fetch the action.
            ViewModel.ActionEntityId = ActionEntityId;
            await ViewModel.GetAction();
        }
    }
}
