/*
 * Tracks whether the current audit may be edited and whether it is loading. It subscribes to the
 * audit state service's CurrentAudit and IsLoading streams and mirrors each value into properties
 * that raise change notifications. InitAsync must run first: it registers both subscriptions,
 * stores the audit id for later navigation, and then asks the service to load the audit. Dispose
 * ends the subscriptions.
 */
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Model.Audit;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;

namespace Comet.Application.Assured.AuditFindings
{
    public class AuditFindingsViewModel : ViewModelBase
    {
        private readonly IAuditStateUiService auditStateUiService;
        private readonly INavigationUiService navigationUiService;

        private Guid auditId;

        #region Fields

        private bool auditIsEdit = false;

        private bool isLoading = false;

        #endregion Fields

        #region Fields

        private readonly CompositeDisposable subscriptionSink = new();

        #endregion Fields

        public AuditFindingsViewModel(IAuditStateUiService auditStateUiService, INavigationUiService navigationUiService)
        {
            this.auditStateUiService = auditStateUiService;
            this.navigationUiService = navigationUiService;
        }

        #region Properties

        public bool AuditIsEdit
        {
            get { return auditIsEdit; }
            set { SetValue(ref auditIsEdit, value); }
        }

        public bool IsLoading
        {
            get { return isLoading; }
            set { SetValue(ref isLoading, value); }
        }

        #endregion Properties

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        public async Task InitAsync(Guid auditId)
        {
            // Subscribing before the service's InitAsync means values published while the audit
            // loads already reach these handlers.
            subscriptionSink.Add(auditStateUiService.CurrentAudit.Subscribe(this.OnNextCurrentAudit));
            subscriptionSink.Add(auditStateUiService.IsLoading.Subscribe(this.OnNextIsLoading));

            this.auditId = auditId;
                
            await auditStateUiService.InitAsync(auditId, false);
        }

        public void NavigateToAuditSummary()
        {
            navigationUiService.NavigateToAuditSummary(auditId);
        }

        public void OnNextCurrentAudit(AuditModel incomingAudit)
        {
            // Only a present audit that is not in COM status, not archived and not deleted is
            // editable. For example, an unarchived, undeleted audit in COM status gives false, and
            // so does null.
            AuditIsEdit = incomingAudit != null && incomingAudit.Status != Common.Enums.AuditStatusEnum.Status.COM && !incomingAudit.Archived && !incomingAudit.IsDeleted;
        }

        public void OnNextIsLoading(bool incomingIsLoading)
        {
            IsLoading = incomingIsLoading;
        }
    }
}
