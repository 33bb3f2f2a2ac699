/*
 * Builds the list of stepper links for the assured lite investigation pages. InitAsync loads the
 * PDF settings and then subscribes to the current investigation stream. Each emission recomputes
 * the closed, action tracker, approval and review flags, and an emission with a non-empty id also
 * rebuilds the links from them. The action tracker switches come from configuration only once, in
 * the constructor. Dispose ends the subscription, after which the links no longer change.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Helpers;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Options;
using Comet.Common.Settings;
using Microsoft.AspNetCore.Components;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using InvestigationResource = Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation;

namespace Comet.Application.Assured.AssuredLite.Toolbar;

public class AssuredLiteStepperViewModel : ViewModelBase, IDisposable
{
    private readonly IInvestigationStateUiService investigationStateUiService;
    private readonly IPdfSettingsUiService pdfSettingsUiService;
    /// <summary>
    /// Both switches are read from CurrentValue once, so a later settings change does not reach an
    /// existing instance.
    /// </summary>
    private readonly bool actionTrackerEnabled;
    private readonly bool disablePureInvestigationActions;

    private List<StepperLink> links;
    private Guid investigationId;
    private bool isClosed;
    private bool hideActionTracker;
    private bool approvalRequired;
    private bool reviewRequired;

    private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

    public AssuredLiteStepperViewModel(IInvestigationStateUiService investigationStateUiService,
        IOptionsMonitor<CometSettings> cometSettings,
        IPdfSettingsUiService pdfSettingsUiService)
    {
        this.investigationStateUiService = investigationStateUiService;
        actionTrackerEnabled = cometSettings.CurrentValue.ActionTracker;
        disablePureInvestigationActions = cometSettings.CurrentValue.DisablePureInvestigationActions;
        this.pdfSettingsUiService = pdfSettingsUiService;

        Links = new();
    }

    public List<StepperLink> Links
    {
        get => links;
        private set => SetValue(ref links, value, true);
    }

    Model.Models.Setting.SettingCollection pdfSettings;

    public Guid InvestigationId { get => investigationId; set => SetValue(ref investigationId, value); }

    public void Dispose()
    {
        subscriptionSink?.Dispose();
    }

    public async Task InitAsync()
    {
        // OnNextCurrentInvestigation reads pdfSettings, so the settings are awaited before the
        // subscription is added.
        pdfSettings = await this.pdfSettingsUiService.GetValues();
        subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextCurrentInvestigation));
    }

    private void OnNextCurrentInvestigation(Model.Investigation.InvestigationModel investigation)
    {
        InvestigationId = investigation.InvestigationId;
        isClosed = investigation.IsClosed;
        // For example, with DisablePureInvestigationActions on and no AuditId the tracker link is
        // hidden; with an AuditId it is shown.
        hideActionTracker = disablePureInvestigationActions && !investigation.AuditId.HasValue;
        // A closed investigation (status CLS) ignores the PDF setting and shows approval only if
        // the investigation itself sets ShowApproval. Any other status with InvestigationApproval
        // on gives true.
        approvalRequired = (investigation.Status != "CLS" && pdfSettings.InvestigationApproval) || investigation.ShowApproval;
        reviewRequired = (investigation.Status != "CLS" && pdfSettings.InvestigationReview) || investigation.ShowReview;

        // An emission with an empty id updates the flags but leaves the previous links in place.
        if (InvestigationId != Guid.Empty)
        {
            PopulateLinks();
        }
    }

    private void PopulateLinks()
    {
        // The same list instance is cleared and refilled, then its change is raised (SetValue raises
        // none for the same instance).
        links.Clear();
        links.Add(new StepperLink($"assured-lite-discover-and-analyse/{InvestigationId}", InvestigationResource.DiscoverAnalyse, false));
        links.Add(new StepperLink($"assured-lite-review-and-action/{InvestigationId}", InvestigationResource.ReviewAction, false));

        // The tracker link needs both the global switch and the per-investigation flag. The list
        // holds five links when the tracker and approval are both included, and three when neither
        // is.
        if (actionTrackerEnabled && !hideActionTracker)
        {
            links.Add(new StepperLink($"assured-lite-action-tracker/{InvestigationId}", InvestigationResource.ActionTracker, false));
        }

        links.Add(new StepperLink($"assured-lite-summary/{InvestigationId}", InvestigationResource.Summary, false));

        if (approvalRequired)
        {
            links.Add(new StepperLink($"assured-review-and-approval-lite/{InvestigationId}", GetReviewAndOrApprovalStageName(), false));
        }

        OnPropertyChanged(nameof(Links));
    }

    /// <summary>
    /// This method is called only from the approvalRequired branch, so in practice reviewRequired
    /// alone decides between the combined name and the plain approval name.
    /// </summary>
    private String GetReviewAndOrApprovalStageName()
    {
        // Default if review is not enabled will be Approval
        if (reviewRequired && approvalRequired)
        {
            return InvestigationResource.ReviewAndApproval;
        }
        
        return InvestigationResource.Approval;
    }
}
