/*
 * Holds the investigations and tags shown for the current audit, starting from empty placeholder
 * finding and investigation models. Init fetches all tags, subscribes to the current audit, loads
 * that audit's investigations through the audit state service and then subscribes to the
 * investigation stream. Each list that arrives is sorted oldest first, and each investigation's
 * findings are sorted the same way. Properties raise change notifications through SetValue, and
 * Dispose ends both subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Model.Audit;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.Investigation;
using Comet.Model.Tag;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.Assured.AuditInvestigationFindings
{
    public class AuditInvestigationFindingsViewModel : ViewModelBase, IDisposable
    {
        private readonly IAuditStateUiService auditStateUiService;

        private AuditModel audit;
        
        private InvestigationModel currentInvestigation;

        private AuditSectionQuestionFindingModel auditSectionQuestionFinding;

        private List<InvestigationModel> investigations;

        private IEnumerable<TagModel> tags;

        private bool hasLoadedInvestigations = false;

        public AuditModel Audit
        {
            get { return audit; }
            set { SetValue(ref audit, value); }
        }

        public bool IsEdit
        {
            // Audit must be set before this is read. The value is computed on each read and raises
            // no notification of its own, so it changes along with Audit.
            get { return Audit.Status != Common.Enums.AuditStatusEnum.Status.COM && !Audit.Archived && !Audit.IsDeleted; }
        }

        public InvestigationModel CurrentInvestigation
        {
            get { return currentInvestigation; }
            set { SetValue(ref currentInvestigation, value); }
        }

        public AuditSectionQuestionFindingModel AuditSectionQuestionFinding
        {
            get { return auditSectionQuestionFinding; }
            set { SetValue(ref auditSectionQuestionFinding, value); }
        }

        public List<InvestigationModel> Investigations
        {
            get { return investigations; }
            set { SetValue(ref investigations, value); }
        }

        public IEnumerable<TagModel> Tags
        {
            get { return tags; }
            set { SetValue(ref tags, value); }
        }

        public bool HasLoadedInvestigations
        {
            get { return hasLoadedInvestigations; }
            set { SetValue(ref hasLoadedInvestigations, value); }
        }

        private readonly CompositeDisposable subscriptionSink = new();

        public AuditInvestigationFindingsViewModel(IAuditStateUiService auditStateUiService)
        {
            this.auditStateUiService = auditStateUiService;
        }

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        public async Task Init()
        {
            AuditSectionQuestionFinding = new AuditSectionQuestionFindingModel();
            CurrentInvestigation = new InvestigationModel();


            Tags = await auditStateUiService.GetAllTags();

            subscriptionSink.Add(auditStateUiService.CurrentAudit.Subscribe(this.OnNextAudit));

            // audit is only assigned in OnNextAudit, so the CurrentAudit subscription above must
            // have delivered an audit before this line runs.
            await auditStateUiService.LoadInvestigationsByAuditIdAsync(audit.AuditId);

            subscriptionSink.Add(auditStateUiService.CurrentAuditInvestigations.Subscribe(this.OnNextInvestigations));
        }

        public void OnNextAudit(AuditModel audit)
        {
            Audit = audit;
        }

        public void OnNextInvestigations(List<InvestigationModel> investigations)
        {
            // A null list becomes empty, so Investigations is never null after the first value
            // arrives.
            Investigations = investigations ?? new List<InvestigationModel>();

            if (Investigations?.Any() == true)
            {
                // Sorts by Created ascending into a new list. The Findings lists below are
                // reassigned on the incoming investigation objects themselves.
                Investigations = investigations.OrderBy(x => x.Created).ToList();

                foreach (var investigation in Investigations)
                {
                    if (investigation.Findings?.Any() == true)
                    {
                        investigation.Findings = investigation.Findings.OrderBy(x => x.Created).ToList();
                    }
                }

                // Set only when at least one investigation arrives and never reset, so an empty
                // list leaves the flag at its earlier value.
                HasLoadedInvestigations = true;
            }
        }
    }
}
