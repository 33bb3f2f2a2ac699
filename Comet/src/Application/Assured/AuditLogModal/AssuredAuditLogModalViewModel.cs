/*
 * Exposes the audit log entries for the log dialog by subscribing to the toolbar service's
 * AuditLog stream and copying each list into Logs, which raises a change notification. InitAsync
 * subscribes and then asks the service to load the log for the given id. Dispose ends the
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Model.AuditLog;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.Assured.AuditLogModal
{
    public class AssuredAuditLogModalViewModel : ViewModelBase, IDisposable
    {
        private readonly IAssuredToolbarUiService assuredToolbarUiService;
        #region Fields

        private List<AuditLogModel> logs;

        #endregion Fields

        #region Fields

        private readonly CompositeDisposable subscriptionSink = new();

        #endregion Fields

        public AssuredAuditLogModalViewModel(IAssuredToolbarUiService assuredToolbarUiService)
        {
            this.assuredToolbarUiService = assuredToolbarUiService;
        }

        #region Properties

        public List<AuditLogModel> Logs
        {
            get { return logs; }
            set { SetValue(ref logs, value); }
        }

        #endregion Properties
        
        public void Dispose()
        {
            subscriptionSink?.Dispose();
        }
        
        public async Task InitAsync(Guid auditLogId)
        {
            // The subscription is made before loading so the loaded log reaches OnNextAuditLog.
            subscriptionSink.Add(assuredToolbarUiService.AuditLog.Subscribe(this.OnNextAuditLog));

            await assuredToolbarUiService.LoadAssureAuditLog(auditLogId);
        }
        
        private void OnNextAuditLog(List<AuditLogModel> auditLog)
        {
            // A null list becomes empty, so Logs is null only until the first value arrives.
            Logs = auditLog ?? new List<AuditLogModel>();
        }
    }
}
