/*
 * Code-behind for the send-for-investigation modal: it re-renders on view model changes, hands the
 * case id, minimum required action and dialog reference to the view model, and lets the full Comet
 * button's tooltip open only while that button is disabled.
 */
using System;
using Syncfusion.Blazor.Popups;
using Microsoft.AspNetCore.Components;
using Comet.DialogSystem;
using Comet.Shared;
using DragDrop.Blazor;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using TooltipEventArgs = Syncfusion.Blazor.Popups.TooltipEventArgs;

#nullable enable
namespace Comet.Application.IncidentManagement.Workflow.Step4.SendForInvestigationModal
{
    [Layout(typeof(MainLayout))]
    public partial class SendForInvestigationModal : ComponentBase
    {
        [Inject]
        private SendForInvestigationModalViewModel ViewModel { get; set; }

        [Parameter]
        public ModalDialogReference? ModalDialogReference { get; set; }

        [Parameter]
        public Guid CaseId { get; set; }

        [Parameter]
        public string? MinimumRequiredAction { get; set; }

        protected override void OnInitialized()
        {
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
            ViewModel.Init(CaseId, MinimumRequiredAction, ModalDialogReference);
        }
        private void OnFullCometButtonTooltipOpen(TooltipEventArgs args)
        {
            // Cancelling the open whenever the button is enabled means the tooltip appears only
            // for a disabled button.
            if (!ViewModel.DisableCometFullButton)
            {
                // Prevent Tooltip open  
                args.Cancel = true;
            }
        }
    }
}
