/*
 * View model for the action tracker; it initialises the shared investigation state service for one
 * investigation.
 */
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Shared.Abstractions;

namespace Comet.Application.Investigation.InvestigationActionTracker
{
    public class InvestigationActionTrackerViewModel : ViewModelBase, IDisposable
    {
        private readonly IInvestigationStateUiService investigationStateUiService;

        private readonly CompositeDisposable subscriptionSink = new();

        public InvestigationActionTrackerViewModel(IInvestigationStateUiService investigationStateUiService)
        {
            this.investigationStateUiService = investigationStateUiService;
        }

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        /// <summary>
        /// Only the shared investigation state service is initialised here; this class defines no
        /// properties of its own for the component to bind.
        /// </summary>
        public async Task InitAsync(Guid investigationId)
        {
            await this.investigationStateUiService.InitAsync(investigationId);
        }
    }
}
