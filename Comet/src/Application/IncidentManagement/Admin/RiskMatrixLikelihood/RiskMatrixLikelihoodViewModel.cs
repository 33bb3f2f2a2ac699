/*
 * Backs the admin list of risk matrix likelihoods by mirroring a stream of likelihood lists from
 * the likelihood UI service into a bindable property. It also routes delete, create, edit and
 * drag-reorder actions to the UI and modal services. InitAsync subscribes before it asks the
 * service to load, so the handler is already attached when the load runs. The subscription lives
 * in subscriptionSink until Dispose. None of the actions edit the local list; changes reach it
 * only through the subscription.
 */
using Comet.Model.RiskMatrixLikelihood;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Syncfusion.Blazor.Grids;
using System.Reactive.Disposables;

namespace Comet.Application.IncidentManagement.Admin.RiskMatrixLikelihood
{
    public class RiskMatrixLikelihoodViewModel : ViewModelBase, IDisposable
    {
        private readonly IRiskMatrixLikelihoodUiService riskMatrixLikelihoodUiService;
        private readonly ICometModalUiService cometModalUiService;
        private readonly IIncidentManagementModalUiService incidentManagementModalUiService;
        /// <summary>
        /// Stays null until the stream first delivers a list after InitAsync subscribes.
        /// </summary>
        private List<RiskMatrixLikelihoodModel> currentRiskMatrixLikelihoods = default!;
        private readonly CompositeDisposable subscriptionSink = new();

        public RiskMatrixLikelihoodViewModel(IRiskMatrixLikelihoodUiService riskMatrixLikelihoodUiService, ICometModalUiService cometModalUiService,
            IIncidentManagementModalUiService incidentManagementModalUiService)
        {
            this.incidentManagementModalUiService = incidentManagementModalUiService;
            this.cometModalUiService = cometModalUiService;
            this.riskMatrixLikelihoodUiService = riskMatrixLikelihoodUiService;
        }

        public List<RiskMatrixLikelihoodModel> CurrentRiskMatrixLikelihoods
        {
            get => currentRiskMatrixLikelihoods;
            set => SetValue(ref currentRiskMatrixLikelihoods, value);
        }

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        public async Task InitAsync()
        {
            subscriptionSink.Add(riskMatrixLikelihoodUiService.CurrentRiskMatrixLikelihoods.Subscribe(OnNextCurrentRiskMatrixLikelihoods));
            await riskMatrixLikelihoodUiService.LoadCurrentRiskMatrixLikelihoodsAsync();
        }

        /// <summary>
        /// Replaces the list reference wholesale with each pushed list rather than merging into it.
        /// </summary>
        public void OnNextCurrentRiskMatrixLikelihoods(List<RiskMatrixLikelihoodModel> incomingCurrentLikelihoods)
        {
            CurrentRiskMatrixLikelihoods = incomingCurrentLikelihoods;
        }

        public async Task ShowDeleteDialog(RiskMatrixLikelihoodModel model)
        {
            // A cancelled confirmation sends nothing to the service.
            if (await cometModalUiService.ConfirmOkCancel("Delete Likelihood", "Are you sure you want to delete this likelihood?"))
            {
                await riskMatrixLikelihoodUiService.DeleteRiskMatrixLikelihoodAsync(model.RiskMatrixLikelihoodId);
            }
        }

        public async Task ShowCreateDialog()
        {
            // Passing null instead of a model is the only difference from ShowEditDialog's call.
            await incidentManagementModalUiService.ShowLikelihoodDefinitionModal(null);
        }

        public async Task ShowEditDialog(RiskMatrixLikelihoodModel model)
        {
            await incidentManagementModalUiService.ShowLikelihoodDefinitionModal(model);
        }

        public async void RowDropHandler(RowDroppedEventArgs<RiskMatrixLikelihoodModel> args)
        {
            // Only the first dragged row is reordered: dragging the row with id X to position 2
            // calls Reorder(X, 2), and an empty drag does nothing.
            var draggedLikelihoods = args.Data.ToArray();

            if (draggedLikelihoods.Any())
            {
                await riskMatrixLikelihoodUiService.Reorder(draggedLikelihoods[0].RiskMatrixLikelihoodId, args.DropIndex);
            }
        }
    }
}
