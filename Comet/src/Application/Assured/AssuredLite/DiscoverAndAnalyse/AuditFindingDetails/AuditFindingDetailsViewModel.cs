/*
 * Tracks the current audit finding and its detail record. Init subscribes to the investigation
 * service's current-finding stream. Each emitted finding is stored and then used to fetch its
 * details from the finding service. HasFindingsDetails follows whether the fetched details are
 * non-null, and Dispose ends the subscription.
 */
using System;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.Models.AuditSectionQuestionFinding;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using System.Reactive.Disposables;

namespace Comet.Application.Assured.AssuredLite.DiscoverAndAnalyse.AuditFindingDetails;

public class AuditFindingDetailsViewModel : ViewModelBase, IDisposable
{
    private readonly IInvestigationStateUiService investigationStateUiService;
    private readonly IFindingUiService findingUiService;
    private AuditSectionQuestionFindingModel finding;
    private FindingDetailsModel findingDetails;
    private bool hasFindingDetails;

    private readonly CompositeDisposable subscriptionSink = new();

    public AuditFindingDetailsViewModel(IInvestigationStateUiService investigationStateUiService, IFindingUiService findingUiService)
    {
        this.investigationStateUiService = investigationStateUiService;
        this.findingUiService = findingUiService;
    }

    public AuditSectionQuestionFindingModel Finding
    {
        get => finding;
        set => SetValue(ref finding, value);
    }

    public FindingDetailsModel FindingDetails
    {
        get => findingDetails;
        set => SetValue(ref findingDetails, value);
    }

    public bool HasFindingsDetails
    {
        get => hasFindingDetails;
        set => SetValue(ref hasFindingDetails, value);
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public void Init()
    {
        subscriptionSink.Add(investigationStateUiService.CurrentFinding.Subscribe(OnNextCurrentFinding));
    }

    /// <summary>
    /// Declared async void because it serves as a subscription callback, so the stream does not
    /// wait for the fetch to finish.
    /// </summary>
    private async void OnNextCurrentFinding(AuditSectionQuestionFindingModel incomingCurrentFinding)
    {
        // Set before the fetch, so until the fetch returns, Finding already holds the new finding
        // while FindingDetails still holds the previous details.
        Finding = incomingCurrentFinding;
        var details = await findingUiService.GetCurrentFindingDetails(Finding.AuditSectionQuestionFindingId);
        // Drops a stale response. If finding A's fetch is still pending when finding B arrives,
        // Finding becomes B. A's details then fail this reference check on return, and only B's
        // details are applied.
        if (!ReferenceEquals(Finding, incomingCurrentFinding))
        {
            return;
        }
        FindingDetails = details;
        HasFindingsDetails = FindingDetails is not null;
    }
}
