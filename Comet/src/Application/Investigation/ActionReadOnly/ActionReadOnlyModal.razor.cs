/*
 * Code-behind for a read-only action modal. It delegates loading and state to the injected view
 * model, re-renders on its property changes and disposes it along with the component.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Comet.DialogSystem;
using Comet.Model.Action;
using Comet.Resources.InvestigateModule.Investigation.InvestigationActionTracker;
using Comet.Resources.Common;
using Comet.Helpers;
using Comet.Shared;

namespace Comet.Application.Investigation.ActionReadOnly
{
    [Layout(typeof(MainLayout))]
    public partial class ActionReadOnlyModal : IDisposable
    {
        [Parameter]
        public ModalDialogReference? modalDialogReference { get; set; }

        [Parameter]
        public Guid ActionEntityId { get; set; }

        [Inject]
        private ActionReadOnlyViewModel ViewModel { get; set; }

        protected override async Task OnInitializedAsync()
        {
            ViewModel.PropertyChanged += async (sender, e) => await this.InvokeAsync(StateHasChanged);
            await ViewModel.InitAsync(modalDialogReference, ActionEntityId);
        }

        protected override async Task OnParametersSetAsync()
        {
            // Blazor awaits OnInitializedAsync before calling OnParametersSetAsync. So SetState
            // first runs after InitAsync has finished, and again on each later parameter update.
            await ViewModel.SetState();
        }

        public void Dispose() => ViewModel.Dispose();
    }
}
