/*
 * Keeps the investigation an investigation card acts on, together with the latest audit from the
 * audit state service. Init sets the investigation and CSS class and subscribes to CurrentAudit.
 * Each emission replaces the stored audit, from which IsAuditEdit is derived.
 * NavigateToInvestigation chooses a route by the investigation's Format. ShowInvestigationModal
 * combines the investigation id with the current audit id. Dispose ends the subscription.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Comet.Model.Audit;
using Comet.Model.Investigation;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Microsoft.JSInterop;
using System.Reactive.Disposables;

namespace Comet.Application.Assured.InvestigationCard
{
    public class InvestigationCardViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Starts as an empty model rather than null, so the Investigation getter returns an object
        /// before Init runs.
        /// </summary>
        private InvestigationModel investigation = new InvestigationModel();
        private AuditModel audit;
        private string cssClass = string.Empty;
        private readonly INavigationUiService navigationUiService;
        private readonly ICometModalUiService cometModalUiService;
        private readonly IAuditStateUiService auditStateUiService;

        public string CssClass
        {
            get => cssClass;
            set { SetValue(ref cssClass, value); }
        }

        public InvestigationModel Investigation
        {
            get => investigation;
            set { SetValue(ref investigation, value); }
        }

        /// <summary>
        /// True only when the latest audit is neither deleted nor archived. For example, Archived =
        /// true gives false whatever IsDeleted holds.
        /// </summary>
        public bool IsAuditEdit => !audit.IsDeleted && !audit.Archived;

        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

        public InvestigationCardViewModel(
            INavigationUiService navigationUiService,
            ICometModalUiService cometModalUiService,
            IAuditStateUiService auditStateUiService)
        {
            this.navigationUiService = navigationUiService;
            this.cometModalUiService = cometModalUiService;
            this.auditStateUiService = auditStateUiService;
        }

        public void Init(InvestigationModel investigation, string cssClass)
        {
            this.Investigation = investigation;
            CssClass = cssClass;

            // The subscription is added to the sink on each Init call, and Dispose releases
            // everything in the sink together.
            subscriptionSink.Add(auditStateUiService.CurrentAudit.Subscribe(OnNextAudit));
        }

        public void NavigateToInvestigation()
        {
            // Format "COM" goes to the SID grid. Every other Format, null included, goes to the
            // Assured Lite discover-and-analyse route. Both calls pass false for their two flags.
            if (investigation.Format == "COM")
            {
                navigationUiService.NavigateToSidGrid(investigation.InvestigationId, false, false);
                return;
            }

            navigationUiService.NavigateToAssuredLiteDiscoverAndAnalyse(investigation.InvestigationId, false,
                false);
        }

        public void OnNextAudit(AuditModel audit)
        {
            this.audit = audit;
        }

        public async Task ShowInvestigationModal()
        {
            // The audit id comes from the most recent CurrentAudit emission, and true is passed as
            // the middle argument.
            await cometModalUiService.ShowEditInvestigationModal(investigation.InvestigationId, true, audit.AuditId);
        }

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }
    }
}
