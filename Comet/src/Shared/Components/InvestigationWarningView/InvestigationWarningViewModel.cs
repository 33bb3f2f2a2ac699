/*
 * Decides whether the current investigation step page must be blocked and, if so, which title,
 * message and back button to show. InitAsync loads the PDF settings and then subscribes to the
 * latest pair of current investigation and comet factors. Each pair runs OnNextInvestigation,
 * which walks a fixed chain of checks: the first one that fails sets the warning and the later
 * ones are skipped, and when none fails the warning is cleared. The page being checked comes from
 * the navigation service, and Navigate sends the user to the page chosen by the last evaluation.
 */
using Comet.Model.Models.Setting;
using WarningText = Comet.Resources.InvestigateModule.Investigation.InvestigationWarningView.InvestigationWarningView;
using Comet.Services.Interface;
using Comet.Shared.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Shared.Abstractions;

namespace Comet.Shared.Components.InvestigationWarningView
{
    public class InvestigationWarningViewModel : ViewModelBase, IDisposable
    {
        private readonly IInvestigationStateUiService investigationStateUiService;
        private readonly IInvestigationCometFactorUiService investigationCometFactorUiService;
        private readonly INavigationUiService navigationUiService;
        private readonly IPdfSettingsUiService pdfSettingsUiService;
        /// <summary>
        /// Holds the investigation subscription so that Dispose can end it.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

        private bool showWarning;
        private string title;
        private string message;
        private bool noResults;
        private string buttonLabel;

        /// <summary>
        /// Captured from the latest evaluation; Navigate reads the investigation id and the target
        /// page.
        /// </summary>
        private SettingCollection settings;
        private Guid investigationId;
        private Page goToPage;

        public InvestigationWarningViewModel(
            IInvestigationStateUiService investigationStateUiService,
            IInvestigationCometFactorUiService investigationCometFactorUiService,
            INavigationUiService navigationUiService,
            IPdfSettingsUiService pdfSettingsUiService)
        {
            this.investigationStateUiService = investigationStateUiService;
            this.navigationUiService = navigationUiService;
            this.pdfSettingsUiService = pdfSettingsUiService;
            this.investigationCometFactorUiService = investigationCometFactorUiService;
        }

        public bool ShowWarning
        {
            get => showWarning;
            set => SetValue(ref showWarning, value);
        }

        public string Title
        {
            get => title;
            set => SetValue(ref title, value);
        }

        public string Message
        {
            get => message;
            set => SetValue(ref message, value);
        }

        public string ButtonLabel
        {
            get => buttonLabel;
            set => SetValue(ref buttonLabel, value);
        }

        public bool NoResults
        {
            get => noResults;
            set => SetValue(ref noResults, value);
        }

        public async Task InitAsync()
        {
            // Loaded before subscribing because OnNextInvestigation reads these settings and may
            // run as soon as both streams have produced a value.
            settings = await pdfSettingsUiService.GetValues();

            // CombineLatest emits only after both sources have produced a value, then again
            // whenever either one does, always pairing the latest of each.
            subscriptionSink.Add(investigationStateUiService.CurrentInvestigation
                .CombineLatest(investigationCometFactorUiService.AllCometFactors)
                .Subscribe(OnNextInvestigation));
        }

        public void Dispose()
        {
            subscriptionSink?.Dispose();
        }

        private void OnNextInvestigation((Model.Investigation.InvestigationModel Investigation, List<Model.InvestigationCometFactor.InvestigationCometFactorNavModel> CometFactors) value)
        {
            var (investigation, cometFactors) = value;

            // Defaults are reset on each emission: the button leads back to the SID grid unless
            // the opted-out or root-cause-details branch overrides it.
            investigationId = investigation.InvestigationId;
            ButtonLabel = WarningText.BackSIDGrid;
            goToPage = Page.SidGrid;

            var page = GetCurrentPage();

            // Checks run in priority order and the first match wins; e.g. unassessed events
            // together with zero comet factors show the SID grid message, not the not-found one.
            if (!investigationStateUiService.AllEventsAssessed())
            {
                ShowWarning = true;
                NoResults = false;
                Title = WarningText.PleaseCompleteSIDGrid;
                // GetCurrentPage never returns SidGrid or Summary, so the default arm serves the
                // Actions page.
                Message = page switch
                {
                    Page.CometFactors => WarningText.PleaseCompleteSIDGridCometFactorsMes,
                    Page.HumanFactors => WarningText.PleaseCompleteSIDGridHumanFactorsMes,
                    Page.RootCauseAnalysis => WarningText.PleaseCompleteSIDGridAnalysisMes,
                    Page.RootCauseReview => WarningText.PleaseCompleteSIDGridRootCauseMes,
                    _ => WarningText.PleaseCompleteSIDGridActionsMes,
                };
            }
            else if (cometFactors.Count == 0)
            {
                // Reached only once all events are assessed; this case uses the NoResults panel.
                ShowWarning = true;
                NoResults = true;
                Title = WarningText.CometFactorsNotFound;
                Message = page switch
                {
                    Page.CometFactors => WarningText.CometFactorsNotFoundCometFactorsMes,
                    Page.HumanFactors => WarningText.CometFactorsNotFoundHumanFactorsMes,
                    Page.RootCauseAnalysis => WarningText.CometFactorsNotFoundAnalysisMes,
                    Page.RootCauseReview => WarningText.CometFactorsNotFoundRootCauseMes,
                    _ => WarningText.CometFactorsNotFoundActionsMes,
                };
            }
            else if (settings.MandatoryCometFactorEvidenceReview && !investigationStateUiService.DoAllCometFactorsHaveEvidence(cometFactors))
            {
                // Applies on every page when the evidence review setting is on and some comet
                // factor lacks evidence.
                ShowWarning = true;
                NoResults = false;
                Title = WarningText.CometFactorEvidence;
                Message = WarningText.CometFactorEvidenceMes;
            }
            else if (settings.MandatoryBarrierEvaluation && !investigation.IsClosed && page != Page.CometFactors && !investigationStateUiService.AreAllBarriersAssigned())
            {
                // Skipped for closed investigations and on the comet factors page; the
                // investigation's BarrierControlType is inserted into both resource format
                // strings.
                ShowWarning = true;
                NoResults = false;
                Title = string.Format(WarningText.BarrierEvaluation, investigation.BarrierControlType);
                Message = string.Format(WarningText.BarrierEvaluationMes, investigation.BarrierControlType);
            }
            else if (page != Page.CometFactors && cometFactors.All(cf => cf.IsOptedOut))
            {
                // The list cannot be empty here, so All means every comet factor is opted out;
                // e.g. three opted-out factors on the Actions page land here, and the button
                // switches to the summary.
                ShowWarning = true;
                NoResults = true;
                Title = WarningText.CometFactorsNotFound;
                Message = WarningText.CometFactorsOptedOutMes;
                ButtonLabel = WarningText.GoToSummary;
                goToPage = Page.Summary;
            }
            else if (page == Page.HumanFactors && !cometFactors.Any(cf => cf.IsHumanFactor is true && !cf.IsOptedOut))
            {
                // IsHumanFactor is nullable and only true counts, so the page is blocked when no
                // human factor remains that is not opted out.
                ShowWarning = true;
                NoResults = true;
                Title = WarningText.HumanFactorsNotFound;
                Message = WarningText.HumanFactorsNotFoundMes;
            }
            else if (page == Page.Actions && cometFactors.Any(cf => cf.InvestigationRootCauses?.Count > 0 && cf.InvestigationRootCauses.Any(rc => string.IsNullOrEmpty(rc.Details))))
            {
                // A null root cause list fails the ?.Count > 0 test, so only factors that have
                // root causes are checked for an empty or null Details; the button leads to root
                // cause review.
                ShowWarning = true;
                NoResults = false;
                Title = WarningText.RootCauseDetails;
                Message = WarningText.RootCauseDetailsMes;
                ButtonLabel = WarningText.BackRootCauseReview;
                goToPage = Page.RootCauseReview;
            }
            else
            {
                // No check failed, so the view renders its child content; Title and Message keep
                // their old values but are not shown.
                ShowWarning = false;
                NoResults = false;
            }
        }

        /// <summary>
        /// SidGrid and Summary serve only as navigation targets; GetCurrentPage never returns them.
        /// </summary>
        private enum Page
        {
            SidGrid,
            CometFactors,
            HumanFactors,
            RootCauseAnalysis,
            RootCauseReview,
            Actions,
            Summary
        }

        /// <summary>
        /// Probes the navigation service in a fixed order and falls back to RootCauseReview, so any
        /// page that matches none of the probes is treated as root cause review.
        /// </summary>
        private Page GetCurrentPage()
        {
            if (navigationUiService.IsCurrentlyOnRootCauseAnalysis())
            {
                return Page.RootCauseAnalysis;
            }
            if (navigationUiService.IsCurrentlyOnHumanFactors())
            {
                return Page.HumanFactors;
            }
            if (navigationUiService.IsCurrentlyOnActions())
            {
                return Page.Actions;
            }
            if (navigationUiService.IsCurrentlyOnCometFactors())
            {
                return Page.CometFactors;
            }
            return Page.RootCauseReview;
        }

        /// <summary>
        /// goToPage is only ever set to SidGrid, RootCauseReview or Summary, so every value it can
        /// hold has a case.
        /// </summary>
        public void Navigate()
        {
            switch (goToPage)
            {
                case Page.SidGrid:
                    navigationUiService.NavigateToSidGrid(investigationId, false, false);
                    break;
                case Page.RootCauseReview:
                    navigationUiService.NavigateToRootCauseReview(investigationId, false, false);
                    break;
                case Page.Summary:
                    navigationUiService.NavigateToSummary(investigationId);
                    break;
            }
        }
    }
}
