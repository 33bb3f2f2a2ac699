/*
 * Keeps the barrier list for the admin screen in step with the barrier UI service. InitAsync
 * subscribes to the service's AvailableBarriers stream before it asks the service to load, so the
 * loaded list comes back through OnNextAvailableBarriers into AvailableBarriers. Create, edit and
 * delete all go through the modal service, and deletion waits for the user to confirm. The
 * subscription is held in a CompositeDisposable, and Dispose releases it.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Application.Administration.Interfaces;
using Comet.Model.Models.Barrier;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using BarrierResources = Comet.Resources.InvestigateModule.Admin.Barriers.Barriers;

namespace Comet.Application.Administration.Barriers
{
    public class BarriersViewModel : ViewModelBase, IBarriersViewModel, IDisposable
    {
        private readonly IInvestigationBarrierUiService investigationBarrierUiService;
        /// <summary>
        /// Holds every subscription made by InitAsync so that one Dispose call ends them together.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();
        private List<BarrierDisplayModel> availableBarriers;
        
        public BarriersViewModel(IInvestigationBarrierUiService investigationBarrierUiService, ICometModalUiService cometModalUiService)
        {
            this.investigationBarrierUiService = investigationBarrierUiService;
            this.cometModalUiService = cometModalUiService;
        }
        
        private readonly ICometModalUiService cometModalUiService;
        public List<BarrierDisplayModel> AvailableBarriers
        {
            get => availableBarriers;
            set => SetValue(ref availableBarriers, value);
        }

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        public async Task InitAsync()
        {
            // The subscription is made before the load call so the list that
            // LoadAvailableBarriersAsync publishes reaches this view model; each further InitAsync
            // call adds one more subscription to the sink.
            subscriptionSink.Add(investigationBarrierUiService.AvailableBarriers.Subscribe(OnNextAvailableBarriers));

            await investigationBarrierUiService.LoadAvailableBarriersAsync();
        }

        
        public void OnNextAvailableBarriers(List<BarrierDisplayModel> incomingAvailableBarriers)
        {
            // Goes through the AvailableBarriers setter, so ViewModelBase's SetValue handles each
            // incoming list.
            AvailableBarriers = incomingAvailableBarriers;
        }

        public async Task DeleteBarrier(BarrierDisplayModel model)
        {
            // When the user cancels, no delete call reaches the service, and the list stays as it
            // is.
            if (await cometModalUiService.ConfirmOkCancel(BarrierResources.DeleteBarrier,
                BarrierResources.DeleteBarrierQ))
                await investigationBarrierUiService.DeleteBarrierAsync(model.BarrierId);
        }
        
        public async Task ShowCreateDialog()
        {
            // A null model is the only difference from ShowEditDialog, which passes an existing
            // barrier to the same modal.
            await cometModalUiService.ShowBarrierModal(null);
        }

        public async Task ShowEditDialog(BarrierDisplayModel displayModel)
        {
            await cometModalUiService.ShowBarrierModal(displayModel);
        }
        
        
        // Explicit IBarriersViewModel implementations for dirty tracking
        void IBarriersViewModel.DisableChangeTracking() => base.DisableChangeTracking();
        void IBarriersViewModel.EnableChangeTracking(params string[] propertyNames) => base.EnableChangeTracking(propertyNames);
        bool IBarriersViewModel.IsAnyTrackedPropertyDirty() => base.IsAnyTrackedPropertyDirty();
        bool IBarriersViewModel.IsDirty(string propertyName) => base.IsDirty(propertyName);
        void IBarriersViewModel.ResetChanges() => base.ResetChanges();
    }
}
