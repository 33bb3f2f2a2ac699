/*
 * Holds the investigation's change list for the container component, fed by an observable on the
 * injected change UI service. InitAsync subscribes first and then awaits the loading of essentials
 * changes and of investigation changes, in that order. Each list the observable emits replaces
 * InvestigationChanges, and disposing ends the subscription.
 */
using System.Reactive.Disposables;
using Comet.Model.InvestigationChange;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.CometLite.CometLiteChangesContainer
{
    public class CometLiteChangesContainerViewModel : ViewModelBase, IDisposable
    {
        private readonly IInvestigationChangeUiService investigationChangeUiService;

        private List<InvestigationChangeModel> investigationChanges;

        public List<InvestigationChangeModel> InvestigationChanges
        {
            get => investigationChanges;
            set
            {
                SetValue(ref investigationChanges, value);
            }
        }

        /// <summary>
        /// Collects subscriptions so Dispose releases them together; each InitAsync call adds
        /// another one.
        /// </summary>
        private CompositeDisposable subscriptionSink = new CompositeDisposable();

        public CometLiteChangesContainerViewModel(IInvestigationChangeUiService investigationChangeUiService)
        {
            this.investigationChangeUiService = investigationChangeUiService;
        }

        public async Task InitAsync(Guid investigationId)
        {
            // Subscribing before the loads are started keeps a list pushed during loading from
            // being missed.
            this.subscriptionSink.Add(investigationChangeUiService.InvestigationChanges.Subscribe(OnNextInvestigationChanges));

            await investigationChangeUiService.LoadEssentialsChangesAsync(investigationId);

            await investigationChangeUiService.LoadInvestigationChangesAsync(investigationId);
        }


        /// <summary>
        /// Replaces the whole list rather than merging it, so the property setter runs on every
        /// emission.
        /// </summary>
        public void OnNextInvestigationChanges(List<InvestigationChangeModel> incomingInvestigationChanges)
        {
            InvestigationChanges = incomingInvestigationChanges;
        }

        public void Dispose()
        {
            this.subscriptionSink.Dispose();
        }
    }
}
