/*
 * Holds the selected findings count for the bar: Init subscribes to the audit state service's
 * SelectedFindingsCount stream and copies each value into Count, and CreateHoldingInvestigation
 * passes the button action on to that service. Dispose ends the subscription.
 */
using System.Reactive.Disposables;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.Assured.SelectedFindingsBar
{
    public class SelectedFindingsBarViewModel : ViewModelBase, IDisposable
    {
        private readonly IAuditStateUiService auditStateUiService;
        readonly CompositeDisposable subscriptionSink = new CompositeDisposable();
        private int count;

        public SelectedFindingsBarViewModel(IAuditStateUiService auditStateUiService)
        {
            this.auditStateUiService = auditStateUiService;
        }


        public int Count
        {
            get => count;
            set => SetValue(ref count, value, false);
        }

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        public void Init()
        {
            // The subscription is kept in subscriptionSink so Dispose releases it; calling Init
            // again adds a second subscription to the same stream.
            subscriptionSink.Add(auditStateUiService.SelectedFindingsCount.Subscribe(OnNextSelectedFindingsCount));
        }

        private void OnNextSelectedFindingsCount(int incomingCount)
        {
            Count = incomingCount;
        }

        public async Task CreateHoldingInvestigation()
        {
            await auditStateUiService.CreateHoldingInvestigationAsync();
        }
    }
}
