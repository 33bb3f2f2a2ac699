/*
 * Holds the state shared by the review-and-approval list and detail pages for one audit. Init
 * subscribes to the audit state service's CurrentAudit stream and loads the audit only when the
 * service has no audit id yet. Each AuditModel pushed on that stream updates Audit,
 * ApprovalEnabled, AuditComplete and IsArchivedOrDeleted through SetValue. The write and module
 * admin permissions are read from claims once, in the constructor. CanReview and IsEdit are
 * computed on each read from those values. The subscription sits in a CompositeDisposable that
 * Dispose releases.
 */
using Comet.Application.Assured.Services.Interfaces;
using Comet.Common.Permissions;
using Comet.Common.Enums;
using Comet.Model.Audit;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Comet.Utility;
using System.Reactive.Disposables;

namespace Comet.Application.Assured.ReviewAndApproval
{
    public class AuditReviewAndApprovalViewModel : ViewModelBase, IDisposable
    {
        private readonly IAuditStateUiService auditStateUiService;
        private readonly IAuditSummaryUiService auditSummaryUiService;
        private readonly IAuditReportGenertorUiService reportGeneratorService;
        private readonly INavigationUiService navigationUiService;
        /// <summary>
        /// This is kept from Init so that ReloadAudit and NavigateToFirstStep use the same audit as
        /// the initial load.
        /// </summary>
        private Guid auditId;

        private bool isInitialised = false;
        public bool IsInitialised
        {
            get { return isInitialised; }
            set { SetValue(ref isInitialised, value); }
        }
        private AuditModel audit = default;
        public AuditModel Audit
        {
            get { return audit; }
            set { SetValue(ref audit, value); }
        }

        private bool reviewsApproved = default;

        private bool approvalEnabled = default;
        public bool ApprovalEnabled
        {
            get { return approvalEnabled; }
            set { SetValue(ref approvalEnabled, value); }
        }

        /// <summary>
        /// Set only in the constructor, from the module admin claim. The pages use it to enable the
        /// reopen button.
        /// </summary>
        private bool userIsAdmin;
        public bool UserIsAdmin
        {
            get { return userIsAdmin; }
            set { SetValue(ref userIsAdmin, value); }
        }

        private bool userHasWritePermission;
        /// <summary>
        /// Computed on each read, with no change notice of its own. The value changes with
        /// AuditComplete and IsArchivedOrDeleted; for example, status Complete or Archived gives
        /// false.
        /// </summary>
        public bool CanReview
        {
            get => !this.AuditComplete && !this.IsArchivedOrDeleted;
        }
        public bool IsEdit
        {
            // Adds the write permission captured in the constructor on top of CanReview.
            get => this.CanReview && userHasWritePermission;
        }

        private bool hasApprovalRequest;

        private bool auditComplete;
        public bool AuditComplete
        {
            get
            {
                return auditComplete;
            }
            set
            {
                SetValue(ref auditComplete, value);
            }
        }

        private bool isArchivedOrDeleted;
        public bool IsArchivedOrDeleted
        {
            get
            {
                return isArchivedOrDeleted;
            }
            set
            {
                SetValue(ref isArchivedOrDeleted, value);
            }
        }

        private readonly CompositeDisposable subscriptionSink = [];

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        public async Task Init(Guid auditId)
        {
            this.auditId = auditId;

            // The subscription comes before any load, so an audit pushed by the load below reaches
            // OnNextCurrentAudit.
            subscriptionSink.Add(this.auditStateUiService.CurrentAudit.Subscribe(OnNextCurrentAudit));

            // The load runs only when the service's AuditId is Guid.Empty. Otherwise this view
            // model relies on the stream for its values.
            if(auditStateUiService.AuditId == Guid.Empty)
            {
                await this.auditStateUiService.LoadCurrentAuditAsync(auditId, false);
            }

            // This is set after the optional load has finished. Pages then leave the spinner and
            // read Audit.
            this.IsInitialised = true;
        }

        public async Task ReloadAudit()
        {
            // Unlike Init, this loads unconditionally for the stored auditId. The result arrives
            // again through the CurrentAudit subscription.
            await this.auditStateUiService.LoadCurrentAuditAsync(auditId, false);
        }

        public async Task ReOpenAudit()
        {
            // This sends the audit most recently received from the stream.
            await this.auditSummaryUiService.ReOpenAudit(this.audit);
        }

        public void NavigateToFirstStep()
        {
            this.navigationUiService.NavigateToAudit(this.auditId, false);
        }

        private void OnNextCurrentAudit(AuditModel incomingCurrentAudit)
        {
            this.Audit = incomingCurrentAudit;
            this.ApprovalEnabled = incomingCurrentAudit.ApprovalEnabled;
            // Only the Complete status counts. Any other status leaves the audit open for review.
            this.AuditComplete = incomingCurrentAudit.Status == Common.Enums.AuditStatusEnum.Status.Complete;
            // Either flag is enough. For example, Archived false and IsDeleted true still gives
            // true.
            this.IsArchivedOrDeleted = incomingCurrentAudit.Archived || incomingCurrentAudit.IsDeleted;
        }

        public AuditReviewAndApprovalViewModel(
            IAuditStateUiService auditStateUiService,
            IAuditSummaryUiService auditSummaryUiService,
            IAuditReportGenertorUiService reportGenertorService,
            INavigationUiService navigationUiService,
            ClaimsUtility claimsUtility)
        {
            this.auditStateUiService = auditStateUiService;
            this.auditSummaryUiService = auditSummaryUiService;
            this.reportGeneratorService = reportGenertorService;
            this.navigationUiService = navigationUiService;
            // Read once here, so permission changes during the view model's lifetime are not
            // picked up.
            userHasWritePermission = claimsUtility.HasPermissions(AssuredPermissions.AssuredWrite);
            this.UserIsAdmin = claimsUtility.HasPermissions(AssuredPermissions.AssuredModuleAdmin);
        }
    }
}
