/*
 * Code-behind for a modal that records a new action log entry. It hands the dialog reference and
 * entity id to the injected view model, and re-renders whenever that view model raises
 * PropertyChanged.
 */
using System;
using Comet.DialogSystem;
using Comet.Resources.Common;
using Comet.Resources.InvestigateModule.Investigation.InvestigationActionTracker;
using Comet.Shared;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Investigation.ActionLog
{
    [Layout(typeof(MainLayout))]
    public partial class ActionLogModal
    {
        [Parameter]
        public ModalDialogReference? modalDialogReference { get; set; }

        [Parameter]
        public Guid ActionEntityId { get; set; }
        [Parameter]
        public string Title { get; set; }

        [Inject]
        private ActionLogModalViewModel ViewModel { get; set; }

        protected override void OnInitialized()
        {
            // InvokeAsync puts StateHasChanged on the renderer's context, because the event can be
            // raised from an awaited continuation outside it.
            ViewModel.PropertyChanged += async (sender, e) => await this.InvokeAsync(StateHasChanged);
            ViewModel.Init(modalDialogReference, ActionEntityId);
        }
    }
}
