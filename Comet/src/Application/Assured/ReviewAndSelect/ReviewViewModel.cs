/*
 * Keeps the flags the findings review page renders from, derived from three streams of the audit
 * state service. InitAsync subscribes to the current audit, the loading flag and the
 * selected-findings count, then asks the service to initialise for the given audit. Each handler
 * turns the pushed value into one or more bool properties set through SetValue. Dispose ends all
 * three subscriptions together.
 */
using Comet.Common;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using System.Reactive.Disposables;

namespace Comet.Application.Assured.ReviewAndSelect
{
    public class ReviewViewModel(
        IAuditStateUiService auditStateUiService,
        INavigationUiService navigationUiService) : ViewModelBase, IDisposable
    {
        private readonly IAuditStateUiService auditStateUiService = auditStateUiService;

        private readonly INavigationUiService navigationUiService = navigationUiService;

        private bool isLoading;
        public bool IsLoading
        {
            get => isLoading;
            set => SetValue(ref isLoading, value);
        }

        /// <summary>
        /// The new modifier hides members named auditId and AuditId inherited from ViewModelBase.
        /// Code holding this object as ViewModelBase sees the base members instead.
        /// </summary>
        private new Guid auditId;
        public new Guid AuditId
        {
            get => auditId;
            set => SetValue(ref auditId, value);
        }

        private bool auditIsEdit;
        public bool AuditIsEdit
        {
            get => auditIsEdit;
            set => SetValue(ref auditIsEdit, value);
        }

        private bool allQuestionsAnswered;
        public bool AllQuestionsAnswered
        {
            get => allQuestionsAnswered;
            set => SetValue(ref allQuestionsAnswered, value);
        }

        private bool selectedFindingBarVisible;
        public bool SelectedFindingBarVisible
        {
            get => selectedFindingBarVisible;
            set => SetValue(ref selectedFindingBarVisible, value);
        }

        private bool auditHasFindings;
        public bool AuditHasFindings
        {
            get => auditHasFindings;
            set => SetValue(ref auditHasFindings, value);
        }
        
        private readonly CompositeDisposable subscriptionSink = [];

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        /// <summary>
        /// Subscriptions are added before the state service loads, so the values it pushes during
        /// InitAsync reach these handlers. Dispose ends them.
        /// </summary>
        public async Task InitAsync(Guid auditId)
        {
            subscriptionSink.Add(auditStateUiService.CurrentAudit.Subscribe(OnNextCurrentAudit));
            subscriptionSink.Add(auditStateUiService.IsLoading.Subscribe(OnNextIsLoading));
            subscriptionSink.Add(auditStateUiService.SelectedFindingsCount.Subscribe(OnNextSelectedFindingsCount));

            // This is set before the service loads, so navigation works even if the load is still
            // pending.
            AuditId = auditId;
            await auditStateUiService.InitAsync(auditId, false);
        }

        public void OnNextCurrentAudit(Model.Audit.AuditModel incomingAudit)
        {
            // A null audit gives false. A non-null audit is editable only if it is not complete,
            // not archived and not deleted.
            AuditIsEdit = incomingAudit != null && incomingAudit.Status != Common.Enums.AuditStatusEnum.Status.Complete && !incomingAudit.Archived && !incomingAudit.IsDeleted;
            // Null propagation makes a missing audit count as not all answered, so the page shows
            // the questions notice.
            AllQuestionsAnswered = incomingAudit?.AllAnswered ?? false;
            // A missing audit or an empty Findings sequence gives false.
            AuditHasFindings = incomingAudit != null && incomingAudit.Findings.Any();
        }

        private void OnNextIsLoading(bool incomingIsLoading)
        {
            IsLoading = incomingIsLoading;
        }

        private void OnNextSelectedFindingsCount(int incomingCount)
        {
            // A count of 0 hides the bar and 3 shows it. Negative counts would also hide it.
            SelectedFindingBarVisible = incomingCount > 0;
        }

        public void NavigateToAuditSummary()
        {
            // This uses the AuditId stored by InitAsync, so it should only be called after
            // InitAsync has run.
            this.navigationUiService.NavigateToAuditSummary(this.AuditId);
        }

        public void NavigateToAuditFindings()
        {
            // This is called from the page's back button. It navigates to the audit with the same
            // false argument as the review-and-approval view model uses.
            this.navigationUiService.NavigateToAudit(this.AuditId, false);
        }
    }
}
