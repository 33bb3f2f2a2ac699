/*
 * Builds the navigation steps for the currently open audit and rebuilds them each time the audit
 * state service publishes a new audit. Init subscribes to that stream, and Dispose ends the
 * subscription through the shared CompositeDisposable. The subscription callback copies the audit
 * id and the approval and review flags, then PopulateLinks rebuilds the list from them. Whether
 * the Action Tracker step appears depends on a setting that is read once at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using Comet.Common.Settings;
using Comet.Helpers;
using Comet.Model.Audit;
using Comet.Resources.Common;
using Comet.Shared.Abstractions;
using Comet.Services.Interface;
using Microsoft.Extensions.Options;

namespace Comet.Application.Assured;

public class AuditStepperViewModel : ViewModelBase, IDisposable
{
    private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();
    private readonly IAuditStateUiService auditStateUiservice;
    private readonly bool actionTrackerEnabled;

    //subs
    private Guid auditId;
    private List<StepperLink> links;
    private bool approvalRequired;
    private bool reviewRequired;
    private bool isInitialised;

    public AuditStepperViewModel(
        IAuditStateUiService auditStateUiservice,
        IOptionsMonitor<CometSettings> cometSettings)
    {
        this.auditStateUiservice = auditStateUiservice;
        // The setting is read once here, so a later settings change reaches only view models built
        // afterwards.
        this.actionTrackerEnabled = cometSettings.CurrentValue.ActionTracker;
        Links = new List<StepperLink>();
    }

    public List<StepperLink> Links
    {
        get => links;
        set => SetValue(ref links, value, true);
    }

    public Guid AuditId
    {
        get => auditId;
        set => SetValue(ref auditId, value);
    }
    
    public bool IsInitialised
    {
        get => isInitialised;
        set => SetValue(ref isInitialised, value);
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public void Init()
    {
        subscriptionSink.Add(
            auditStateUiservice.CurrentAudit.Subscribe(OnNextCurrentAudit)
        );
    }

    private void OnNextCurrentAudit(AuditModel incomingCurrentAudit)
    {
        // A null audit leaves the previous links and flags untouched.
        if (incomingCurrentAudit == null) return;

        AuditId = incomingCurrentAudit.AuditId;
        approvalRequired = incomingCurrentAudit.ShowApproval;
        reviewRequired = incomingCurrentAudit.ShowReview;

        PopulateLinks();
        // PopulateLinks has always added at least four links before this check runs.
        IsInitialised = Links is not null && Links.Any();
    }

    private void PopulateLinks()
    {
        // The same list instance is cleared and refilled rather than replaced. The order is fixed:
        // Findings, Review & Select, Send for Analysis, optional Action Tracker, Summary, then the
        // optional approval step, so with both options on there are six links.
        links.Clear();

        links.Add(new StepperLink($"assured/audit/{AuditId}", "Findings", false));
        links.Add(new StepperLink($"assured/review/{AuditId}", "Review & Select", false));
        links.Add(new StepperLink($"assured/analysis/{AuditId}", "Send for Analysis", false));

        if (actionTrackerEnabled)
        {
            links.Add(new StepperLink($"assured/audit-action-tracker/{AuditId}", "Action Tracker", false));
        }

        links.Add(new StepperLink($"assured/audit-summary/{AuditId}", "Summary", false));

        if (approvalRequired)
        {
            // The label depends on reviewRequired, which only matters when approval is required.
            links.Add(new StepperLink($"assured/review-and-approval/{AuditId}", reviewRequired ? Comet.Resources.Common.Common.ReviewAndApproval : Comet.Resources.Common.Common.Approval, false));
        }

        Links = links;
    }
}
