/*
 * Keeps a bindable copy of the risk-matrix impact list published by the impact UI service and
 * forwards user actions to services: deletion after an OK/Cancel confirmation, create and edit
 * through the incident-management impact modal, and drag-and-drop reordering. InitAsync subscribes
 * to the service's list stream and then asks it to load, so the list only fills after InitAsync
 * has run. The subscription lives in a CompositeDisposable that Dispose releases.
 */
using Comet.DialogSystem;
using Comet.Model.RiskMatrixImpact;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Syncfusion.Blazor.Grids;
using System.Reactive.Disposables;

namespace Comet.Application.IncidentManagement.Admin.RiskMatrixImpact
{
    public class RiskMatrixImpactViewModel : ViewModelBase, IDisposable
    {
        private readonly IRiskMatrixImpactUiService riskMatrixImpactUiService;
        private readonly ICometModalUiService cometModalUiService;
        private readonly IIncidentManagementModalUiService incidentManagementModalUiService;

        private List<RiskMatrixImpactModel> currentRiskMatrixImpacts;

        /// <summary>
        /// Holds the service subscription so that Dispose can end it, after which the service stops
        /// calling back into this view model.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

        public RiskMatrixImpactViewModel(IRiskMatrixImpactUiService riskMatrixImpactUiService,
            ICometModalUiService cometModalUiService,
            IIncidentManagementModalUiService incidentManagementModalUiService)
        {
            this.incidentManagementModalUiService = incidentManagementModalUiService;
            this.cometModalUiService = cometModalUiService;
            this.riskMatrixImpactUiService = riskMatrixImpactUiService;
        }

        public List<RiskMatrixImpactModel> CurrentRiskMatrixImpacts
        {
            get => currentRiskMatrixImpacts;
            set => SetValue(ref currentRiskMatrixImpacts, value);
        }

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        public async Task InitAsync()
        {
            // Subscribing before loading means the view model is already listening when the load
            // publishes its result.
            subscriptionSink.Add(riskMatrixImpactUiService.CurrentRiskMatrixImpacts.Subscribe(OnNextCurrentRiskMatrixImpacts));
            await riskMatrixImpactUiService.LoadCurrentRiskMatrixImpactsAsync();
        }

        public void OnNextCurrentRiskMatrixImpacts(List<RiskMatrixImpactModel> incomingCurrentImpacts)
        {
            // Within this class the list is assigned only here, so a delete or reorder shows up in
            // the view only once the service publishes a new list.
            CurrentRiskMatrixImpacts = incomingCurrentImpacts;
        }

        public async Task ShowDeleteDialog(RiskMatrixImpactModel model)
        {
            var confirmDelete = await cometModalUiService.ConfirmOkCancel("Delete Impact", "Are you sure you want to delete this impact?");
            if (confirmDelete)
            {
                // Runs only after the user confirms; choosing Cancel leaves the impact untouched.
                await riskMatrixImpactUiService.DeleteRiskMatrixImpactAsync(model.RiskMatrixImpactId);
            }
        }

        /// <summary>
        /// Create and edit open the same impact modal and differ only in whether an existing model
        /// is passed.
        /// </summary>
        public async Task ShowCreateDialog()
        {
            await incidentManagementModalUiService.ShowImpactDefinitionModal(null);
        }

        public async Task ShowEditDialog(RiskMatrixImpactModel model)
        {
            await incidentManagementModalUiService.ShowImpactDefinitionModal(model);
        }

        public async void RowDropHandler(RowDroppedEventArgs<RiskMatrixImpactModel> args)
        {
            var impacts = args.Data.ToArray();
            // An empty drop does nothing; otherwise only the first dropped row is moved, e.g. a
            // row dropped at DropIndex 2 calls Reorder with its id and 2.
            if (impacts.Any())
            {
                await riskMatrixImpactUiService.Reorder(impacts[0].RiskMatrixImpactId, args.DropIndex);
            }
        }
    }
}
