/*
 * Thin view model for the CometLite action tracker that keeps no state of its own and passes the
 * investigation id to the shared investigation state service's InitAsync.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Shared.Abstractions;
using System;
using System.Threading.Tasks;

namespace Comet.Application.CometLite.ActionTracker
{
    public class ActionTrackerLiteViewModel : ViewModelBase
    {
        #region Private   
        private readonly IInvestigationStateUiService investigationStateUiService;

        #endregion

        public ActionTrackerLiteViewModel(IInvestigationStateUiService investigationStateUiService)
        {
            this.investigationStateUiService = investigationStateUiService;

        }

        public async Task InitAsync(Guid investigationId)
        {
            // Completes only when the state service's initialization does.
            await investigationStateUiService.InitAsync(investigationId);
        }
    }

}
