/*
 * Builds the stepper's navigation links for the investigation currently published by the
 * investigation state service. Two feature flags are read from settings once, in the constructor.
 * InitAsync loads the PDF settings before subscribing, because each pushed investigation with a
 * non-empty id reads them to decide whether approval and review apply. PopulateLinks then refills
 * the list in a fixed order: discover and analyse, review and action, optional action tracker,
 * summary, and optional approval stage. Each route carries the investigation id.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;

using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common.Settings;
using Comet.Helpers;
using Comet.Model.Investigation;
using Comet.Model.Models;
using Comet.Model.Models.Setting;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

using Microsoft.Extensions.Options;

using InvestigationResources = Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation;

namespace Comet.Application.CometLite.CometLiteStepper;

public class CometLiteStepperViewModel : ViewModelBase, IDisposable
{
    private readonly IInvestigationStateUiService investigationStateUiService;
    private readonly IPdfSettingsUiService pdfSettingsUiService;
    private List<StepperLink> links;
    /// <summary>
    /// Both flags are captured at construction, so later changes seen by the options monitor do not
    /// reach this instance.
    /// </summary>
    private readonly bool actionTrackerEnabled;
    private readonly bool disablePureInvestigationActions;
    private Guid investigationId;
    private bool hideActionTracker;
    private bool approvalRequired;
    private bool reviewRequired;
    private SettingCollection pdfSettings;

    private readonly CompositeDisposable subscriptionSink = new();

    public CometLiteStepperViewModel(IInvestigationStateUiService investigationStateUiService,
        IOptionsMonitor<CometSettings> cometSettings, IPdfSettingsUiService pdfSettingsUiService)
    {
        this.investigationStateUiService = investigationStateUiService;

        actionTrackerEnabled = cometSettings.CurrentValue.ActionTracker;
        disablePureInvestigationActions = cometSettings.CurrentValue.DisablePureInvestigationActions;

        Links = new List<StepperLink>();
        this.pdfSettingsUiService = pdfSettingsUiService;
    }

    public List<StepperLink> Links { get => links; private set => SetValue(ref links, value); }

    public Guid InvestigationId { get => investigationId; set => SetValue(ref investigationId, value); }

    public void Dispose()
    {
        subscriptionSink?.Dispose();
    }

    public async Task InitAsync()
    {
        // Must finish before subscribing, since OnNextCurrentInvestigation reads pdfSettings for
        // every non-empty investigation.
        pdfSettings = await pdfSettingsUiService.GetValues();

        subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextCurrentInvestigation));
    }

    private void OnNextCurrentInvestigation(InvestigationModel investigation)
    {
        InvestigationId = investigation.InvestigationId;
        // Hidden only when the setting disables pure investigation actions and there is no
        // AuditId. For example, flag true with AuditId null hides the tracker, while any AuditId
        // keeps it whatever the flag.
        hideActionTracker = disablePureInvestigationActions && !investigation.AuditId.HasValue;

        // An empty id skips the rebuild and leaves the previous links in place.
        if (InvestigationId != Guid.Empty)
        {
            // For example, a "CLS" investigation with ShowApproval false gets no approval stage
            // even when the setting is on. ShowApproval true forces the stage regardless of
            // status.
            approvalRequired = (investigation.Status != "CLS" && pdfSettings.InvestigationApproval) ||
                               investigation.ShowApproval;
            reviewRequired = (investigation.Status != "CLS" && pdfSettings.InvestigationReview) ||
                             investigation.ShowReview;

            PopulateLinks();
        }
    }

    private void PopulateLinks()
    {
        // The same list instance is cleared and refilled, then passed back through the Links
        // setter below.
        links.Clear();
        links.Add(new StepperLink($"discover-and-analyse/{InvestigationId}",
            InvestigationResources.DiscoverAnalyse));
        links.Add(new StepperLink($"review-and-action-lite/{InvestigationId}",
            InvestigationResources.ReviewAction));

        if (actionTrackerEnabled && !hideActionTracker)
        {
            links.Add(new StepperLink($"action-tracker-lite/{InvestigationId}",
                InvestigationResources.ActionTracker));
        }

        links.Add(new StepperLink($"summary-lite/{InvestigationId}", InvestigationResources.Summary));

        // Only approval adds a stage. reviewRequired on its own adds no link and only changes the
        // stage name.
        if (approvalRequired)
        {
            links.Add(new StepperLink($"review-and-approval-lite/{InvestigationId}",
                GetReviewAndOrApprovalStageName()));
        }

        Links = links;
    }

    private string GetReviewAndOrApprovalStageName()
    {
        // For example, review and approval both required gives ReviewAndApproval, and approval
        // alone gives Approval.
        return reviewRequired && approvalRequired
            ? InvestigationResources.ReviewAndApproval
            : InvestigationResources.Approval;
    }
}
