/*
 * Opens reliability dialogs through the injected modal dialog service and waits for each one to
 * close. Each method puts named values into a ModalDialogParameters collection, shows the dialog
 * component type, and awaits its DialogResult. The returned task therefore completes only once the
 * user has closed the dialog. ShowNewSupportingDataModal is the only method that hands a value
 * back, a string read from the dialog's result.
 */
using Comet.DialogSystem;
using Comet.DialogSystem.Services;
using Comet.Model.Models.SidChart;
using Comet.Reliability.Services.Interfaces;
using Comet.Reliability.AddConstraint;
using Comet.Reliability.ChangeParent;
using Comet.Reliability.Consequences;
using Comet.Reliability.NewSupportingDataModal;
using Comet.Shared.Abstractions;

namespace Comet.Reliability.Services;

public class ReliabilityModalUiService : IReliabilityModalUiService, IScopedService
{
    private readonly IModalDialogService modalDialogService;

        public ReliabilityModalUiService(IModalDialogService modalDialogService)
        {
            this.modalDialogService = modalDialogService;
        }

        /// <summary>
        /// Passes the investigation and source item ids to the dialog under named keys, then waits
        /// until the dialog closes.
        /// </summary>
        public async Task ShowAddConstraintModal(Guid investigationId, Guid sourceItemId)
        {
            var modalResult = await modalDialogService
                .Show<AddConstraintModal>(
                    new ModalDialogParameters
                    {
                        { "InvestigationId", investigationId },
                        { "SourceItemId", sourceItemId }
                    })
                .DialogResult;

        }

        /// <summary>
        /// Passes the chart node model itself, under the key "TargetNode", rather than its id.
        /// </summary>
        public async Task ShowChangeParentModal(SidChartNodeModel targetNodeModel)
        {
            var modalResult = await modalDialogService
                .Show<ChangeParentModal>(
                    new ModalDialogParameters
                    {
                        { "TargetNode", targetNodeModel }
                    })
                .DialogResult;
        }

        public async Task<string> ShowNewSupportingDataModal()
        {
            var result = await modalDialogService
                .Show<InvestigationChartNewSupportingDataModal>()
                .DialogResult;

            // GetResult<string> reads the dialog's result as a string, and that string is returned
            // to the caller.
            return result.GetResult<string>();
        }

        public async Task ShowAddConsequenceModal()
        {
            // The dialog receives an empty parameter set because this method has no values to
            // pass.
            var parameters = new ModalDialogParameters();
            var modalDialog = modalDialogService.Show<AddConsequencesModal>(parameters);
            await modalDialog.DialogResult;
        }

        /// <summary>
        /// Sends the consequence id under the key "ConsequenceId" and completes once the edit
        /// dialog closes.
        /// </summary>
        public async Task ShowEditConsequenceModal(Guid consequenceId)
        {
            var parameters = new ModalDialogParameters
            {
                { "ConsequenceId", consequenceId }
            };

            var modalDialog = modalDialogService.Show<EditConsequencesModal>(parameters);
            await modalDialog.DialogResult;
        }
}
