/*
 * Backs an audit analysis view. InitAsync loads the audit by id through the audit state service,
 * then subscribes to that service's current-audit stream, so each emitted audit refreshes three
 * bindable flags. IsLoading brackets the load and the subscription. The stored audit id feeds both
 * navigation methods, and Dispose ends the subscription through the shared disposable sink.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Common.Enums;
using Comet.Model.Audit;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;

namespace Comet.Application.Assured.Analysis;

public class AnalysisViewModel : ViewModelBase, IDisposable
{
    private readonly IAuditStateUiService auditStateUiService;
    private readonly INavigationUiService navigationUiService;
    private AuditModel audit;
    private Guid auditId;
    private bool hasAuditSections;
    private bool allAnswered;
    private bool isClosed;

    private bool isLoading;
    /// <summary>
    /// Collects the subscriptions made here so that Dispose can end them together; each InitAsync
    /// call adds one more.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();

    public AnalysisViewModel(IAuditStateUiService auditStateUiService, INavigationUiService navigationUiService)
    {
        this.auditStateUiService = auditStateUiService;
        this.navigationUiService = navigationUiService;
    }

    public async Task InitAsync(Guid auditId)
    {
        IsLoading = true;
        
        this.auditId = auditId;
        // The load is awaited before subscribing, so the subscription is made only after the
        // service has finished loading the requested audit.
        await auditStateUiService.LoadCurrentAuditAsync(auditId);
            
        subscriptionSink.Add(auditStateUiService.CurrentAudit.Subscribe(OnNextAudit));
        
        IsLoading = false;
    }

    public bool IsLoading 
    {
        get => isLoading;
        set => SetValue(ref isLoading, value);
    }
        
    public bool HasAuditSections
    {
        get => hasAuditSections;
        set => SetValue(ref hasAuditSections, value);
    }

    public bool AllAnswered
    {
        get => allAnswered;
        set => SetValue(ref allAnswered, value);
    }

    public bool IsClosed
    {
        get => isClosed;
        set => SetValue(ref isClosed, value);
    }

    private void OnNextAudit(AuditModel incomingAudit)
    {
        audit = incomingAudit;
        // HasAuditSections is only ever set to true here. An audit whose section list is null or
        // empty leaves the previous value unchanged.
        if (incomingAudit.AuditSections?.Any() == true)
        {
            HasAuditSections = true;
        }
        IsClosed = audit?.Status == AuditStatusEnum.Status.Closed;
        AllAnswered = incomingAudit.AllAnswered;
    }

    public void NavigateToAuditSummaryPage() 
    {
        navigationUiService.NavigateToAuditSummary(auditId);
    }

    public void NavigateToAuditFindingsPage()
    {
        navigationUiService.NavigateToAudit(auditId, false);
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }
}
