/*
 * Routes a GUID to an injected view model and has it load that action, at initialization and again
 * whenever the parameter changes to a different id.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Pages
{
    [Route("/action/{ActionEntityId:guid}")]
    [Layout(typeof(Comet.Shared.MainLayout))]
    public partial class ExternalAction : ComponentBase
    {
        [Parameter]
        public Guid ActionEntityId { get; set; }

        [Inject]
        ViewModels.ExternalActionViewModel ViewModel { get; set; }

        /// <summary>
        /// Id last loaded, compared against incoming parameters to avoid reloading.
        /// </summary>
        private Guid _loadedActionEntityId;

        protected override async Task OnInitializedAsync()
        {
            _loadedActionEntityId = ActionEntityId;
            ViewModel.ActionEntityId = ActionEntityId;
            await ViewModel.GetAction();
        }

        protected override async Task OnParametersSetAsync()
        {
            // Parameters are also set right after initialization; this check skips that repeat
            // load.
            if (ActionEntityId != _loadedActionEntityId)
            {
                _loadedActionEntityId = ActionEntityId;
                ViewModel.ActionEntityId = ActionEntityId;
                await ViewModel.GetAction();
            }
        }
    }
}
