/*
 * Builds the stepper links for the current case's workflow pages. Init first loads the
 * case-approval setting, then subscribes to the case state service's current-case stream. Each
 * case with a non-empty id rebuilds the links. The Action Tracker step depends on configuration,
 * and the Approval step depends on the case and the setting. Dispose ends the subscription.
 */
using Comet.Common.Settings;
using Comet.Helpers;
using Comet.Model.Models.Case;
using Comet.Model.PdfSetting;
using Comet.Services.Interface;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace Comet.Application.IncidentManagement.Workflow.Toolbar;

public class CaseStepperViewModel : Comet.Shared.Abstractions.ViewModelBase, IDisposable
{
    private readonly ICaseStateUiService caseStateUiService;
    private readonly IPdfSettingsUiService pdfSettingsUiService;
    private readonly bool actionTrackerEnabled;
    /// <summary>
    /// Holds the current-case subscription so Dispose can release it.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = [];

    private Guid caseId;
    private CaseModel caseModel;
    private List<StepperLink> links;
    private bool isInitialized;

    private bool useCaseApproval;
    private bool showApproval;

    private PdfSettingModel pdfSettings;

    public CaseStepperViewModel(
        ICaseStateUiService caseStateUiService,
        IPdfSettingsUiService pdfSettingsUiService,
        IOptionsMonitor<CometSettings> cometSettings)
    {
        this.caseStateUiService = caseStateUiService;
        this.pdfSettingsUiService = pdfSettingsUiService;
        // Read once at construction, so a later settings change does not alter this instance's
        // links.
        actionTrackerEnabled = cometSettings.CurrentValue.ActionTracker;
        links = [];
    }

    public List<StepperLink> Links
    {
        get => links;
        set => SetValue(ref links, value);
    }

    public bool IsInitialized
    {
        get => isInitialized;
        set => SetValue(ref isInitialized, value, false);
    }

    public void Dispose() => subscriptionSink?.Dispose();

    public async Task Init()
    {
        // Loaded before subscribing so the first case received already sees the setting.
        useCaseApproval = (await pdfSettingsUiService.GetValues()).CaseApproval;

        subscriptionSink.Add(caseStateUiService.CurrentCase.Subscribe(OnNextCurrentCase));
    }

    private void OnNextCurrentCase(CaseModel incomingCurrentCase)
    {
        caseId = incomingCurrentCase.CaseId;
        caseModel = incomingCurrentCase;

        // An empty id leaves the previous links and approval flag untouched.
        if (caseId != Guid.Empty)
        {
            showApproval = caseModel.ShowApproval(useCaseApproval);

            PopulateLinks();
        }
    }

    private void PopulateLinks()
    {
        // The same list instance is cleared and refilled rather than replaced.
        links.Clear();

        links.Add(new($"/incidentmanagement/case/details/{caseId}", "Case Details", false));
        links.Add(new($"/incidentmanagement/case/classification/{caseId}", "Case Classification", false));
        if (actionTrackerEnabled)
            links.Add(new($"/incidentmanagement/case/actions/{caseId}", "Action Tracker", false));
        links.Add(new($"/incidentmanagement/case/summary/{caseId}", "Summary", false));

        if (showApproval)
            links.Add(new($"/incidentmanagement/case/review-and-approval/{caseId}", "Approval", false));

        Links = links;
        // At least three links are always added, so this is true after any rebuild: with the
        // tracker enabled and approval shown there are five links, and with both off there are
        // three.
        IsInitialized = (Links.Count > 0);
    }
}
