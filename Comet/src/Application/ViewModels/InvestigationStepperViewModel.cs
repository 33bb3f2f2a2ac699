/*
 * Builds the ordered list of step links shown in the investigation stepper. Feature switches are
 * read once from CometSettings in the constructor. Init subscribes to the current investigation
 * combined with the admin settings, and each combined value recomputes the per-investigation flags
 * and rebuilds Links. DisableEvidenceModeIfLeavingSidGrid is awaited with the target link when
 * leaving the SID page: it may save an event whose evidence is unsaved, then always switches
 * evidence mode off.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common.Settings;
using Comet.Helpers;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Options;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Comet.Application.ViewModels
{
    using Comet.Resources.InvestigateModule.Investigation.Investigation;

    public class InvestigationStepperViewModel : ViewModelBase, IDisposable
    {
        private readonly IInvestigationStateUiService investigationStateUiService;
        private readonly IInvestigationEventDataUiService investigationEventDataUiService;
        private readonly IInvestigationEventUiService investigationEventUiService;
        private readonly ICometModalUiService cometModalUiService;
        private readonly IPdfSettingsUiService pdfSettingsUiService;
        
        /// <summary>
        /// These four flags come from CurrentValue once at construction, so a later settings change
        /// is not seen by this instance.
        /// </summary>
        private readonly bool disablePureInvestigationActions;
        private readonly bool actionTrackerEnabled;
        private readonly bool humanFactorsEnabled;
        private readonly bool reviewAndActionEnabled;
        /// <summary>
        /// Approval and review are recomputed from each investigation and settings pair.
        /// </summary>
        private bool approvalEnabled;
        private bool reviewEnabled;

        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

        /// <summary>
        /// Constructor to set up some of the members of this class.
        /// </summary>
        public InvestigationStepperViewModel (IInvestigationStateUiService investigationStateUiService,
                IOptionsMonitor<CometSettings> cometSettings,
                IInvestigationEventDataUiService investigationEventDataUiService,
                IInvestigationEventUiService investigationEventUiService,
                ICometModalUiService cometModalUiService,
                IPdfSettingsUiService pdfSettingsUiService)
        {
            this.investigationStateUiService = investigationStateUiService;
            this.investigationEventDataUiService = investigationEventDataUiService;
            this.investigationEventUiService = investigationEventUiService;
            this.cometModalUiService = cometModalUiService;
            
            actionTrackerEnabled = cometSettings.CurrentValue.ActionTracker;
            disablePureInvestigationActions = cometSettings.CurrentValue.DisablePureInvestigationActions;
            humanFactorsEnabled = cometSettings.CurrentValue.HumanFactors;
            reviewAndActionEnabled = cometSettings.CurrentValue.ReviewAndAction;
            this.pdfSettingsUiService = pdfSettingsUiService;

            // PopulateLinks clears and refills this same list instance rather than creating a new
            // one.
            Links = new List<StepperLink>();
        }

        #region Properties

        public List<StepperLink> Links
        {
            get => links;
            private set => SetValue(ref links, value, true);
        }

        #endregion Properties
        
        private List<StepperLink> links;
        private bool hideActionTracker;
        private string sidType;

        /// <summary>
        /// The selected investigations unique identifier.
        /// </summary>
        public Guid InvestigationId { get; private set; }
        
        /// <summary>
        /// Cleanup any subscriptions once this class is no longer needed.
        /// </summary>
        public void Dispose()
        {
            subscriptionSink?.Dispose();
        }


        /// <summary>
        /// Subscribes to the current investigation combined with the admin settings, and rebuilds the links
        /// whenever either changes.
        /// </summary>
        public void Init()
        {
            // CombineLatest emits only after both streams have produced a value, then again
            // whenever either changes, pairing it with the latest value of the other.
            subscriptionSink.Add(investigationStateUiService.CurrentInvestigation
                .CombineLatest(pdfSettingsUiService.AdminSettings)
                .Subscribe(OnNextInvestigationAndSettings));
        }

        private void OnNextInvestigationAndSettings((Model.Investigation.InvestigationModel, Model.Models.Setting.SettingCollection) result)
        {
            InvestigationId = result.Item1.InvestigationId;
            // The tracker is hidden only when DisablePureInvestigationActions is on and the
            // investigation has no AuditId; with an AuditId present the tracker link can still
            // appear.
            hideActionTracker = disablePureInvestigationActions && !result.Item1.AuditId.HasValue;
            sidType = result.Item1.SIDType;
            // For example, Status "CLS" with InvestigationApproval on and ShowApproval false gives
            // false, while ShowApproval true enables approval whatever the status or setting.
            approvalEnabled = (result.Item1.Status != "CLS" &&  result.Item2.InvestigationApproval) || result.Item1.ShowApproval;
            reviewEnabled = (result.Item1.Status != "CLS" 
                             &&  result.Item2.InvestigationReview) || result.Item1.ShowReview;
            // With an empty id the links are not rebuilt and keep their previous contents.
            if (InvestigationId != Guid.Empty)
            {
                PopulateLinks();
            }
        }

        /// <summary>
        /// Disable "evidence" mode before leaving SID grid page, offering to save an event whose evidence
        /// was selected but not saved.
        /// </summary>
        public async Task DisableEvidenceModeIfLeavingSidGrid(StepperLink link)
        {
            // If leaving SID chart page and event not saved, show a yes/no box asking if user wants to
            // save, save event, and exit evidence mode.
            if (!link.Route.StartsWith("sid-grid")) 
            {
                // If event not saved, show modal, then save event before closing SID chart and exiting evidence mode.
                var eventData = investigationStateUiService.GetEventOrEventDataIfEvidenceNotSaved();
                // A null result means nothing is unsaved, so the code goes straight to turning
                // evidence mode off.
                if (eventData is not null)
                {
                    // Reflection reads Description so that either an event model or an event-data
                    // model can be handled; the returned type must expose a Description property.
                    var description = (string) eventData.GetType().GetProperty("Description")!
                        .GetValue(eventData);
                    // Answering no skips saving but still leaves evidence mode below.
                    if (await cometModalUiService.ConfirmYesNoAsync(Investigation.YouHaveUnsavedChanges,
                            string.Format(Investigation.YouHaveSelectedEvidenceForCometFactor,
                                description)))
                    {
                        // Only these two model types are saved; any other object is ignored after
                        // confirmation.
                        if (eventData is Model.InvestigationEvent.InvestigationEventModel investigationEvent)
                        {
                            await investigationEventUiService.SaveAsync(investigationEvent);
                        }
                        else if (eventData is Model.InvestigationEventData.InvestigationEventDataModel investigationEventData)
                        {
                            await investigationEventDataUiService.SaveAsync(investigationEventData);
                        }
                    }
                }

                // Revert back to investigation view mode.
                investigationStateUiService.SetEvidenceMode(false);
            }
        }

        /// <summary>
        /// Adds the links based on the investigation id
        /// </summary>
        private void PopulateLinks()
        {
            // Clear the list and add the links.
            links.Clear();
            // "CRT" selects the chart title and any other value the grid title, but the route is
            // sid-grid in both cases.
            var sidTitle = sidType == "CRT" ? Investigation.SIDChart : Investigation.SIDGrid;
            links.Add(new StepperLink($"sid-grid/{InvestigationId}", sidTitle));
            links.Add(new StepperLink($"comet-factors/{InvestigationId}", Investigation.COMETFactorsReview));
            // Links are added in display order, with optional steps placed between the fixed ones.
            if (humanFactorsEnabled)
            {
                links.Add(new StepperLink($"human-factors-analysis/{InvestigationId}",
                    Investigation.HumanFactorsAnalysis));
            }
            links.Add(new StepperLink($"root-cause-analysis/{InvestigationId}", Investigation.RootCauseAnalysis));
            links.Add(new StepperLink($"root-cause-review/{InvestigationId}", Investigation.RootCauseReview));

            if (reviewAndActionEnabled)
            {
                links.Add(new StepperLink($"review-and-action/{InvestigationId}", Investigation.ReviewAction));
            }

            links.Add(new StepperLink($"actions/{InvestigationId}", Investigation.Actions));
            // The tracker link needs the ActionTracker setting on and hideActionTracker false.
            if (actionTrackerEnabled && !hideActionTracker)
            {
                links.Add(new StepperLink($"investigation-action-tracker/{InvestigationId}", Investigation.ActionTracker));
            }

            links.Add(new StepperLink($"summary/{InvestigationId}", Investigation.Summary));
            // Review and approval share one route and only its title varies; with approval off
            // there is no link, even when review is enabled.
            if (approvalEnabled)
            {
                if (reviewEnabled)
                {
                    links.Add(new StepperLink($"review-and-approval/{InvestigationId}",
                        Investigation.ReviewAndApproval));
                }
                else
                {
                    links.Add(
                        new StepperLink($"review-and-approval/{InvestigationId}", Investigation.Approval));
                }
            }

            // This assigns back the same list instance it already holds, so the refreshed contents
            // go through SetValue with its extra true argument.
            Links = links;
        }
    }
}
