/*
 * Loads audit actions through the assured action REST service and publishes them on two
 * independent streams: dashboard table rows, and tracker actions for one audit. Each stream
 * replays its last list, so subscribers see the latest load even if they subscribe after it. Every
 * Load call pushes a fresh list.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Model.Action;
using Comet.Services.Interfaces;
using Comet.Shared.Abstractions;

namespace Comet.Application.Assured.Services;

public class AuditActionUiService : IAuditActionUiService, IScopedService
{
    private readonly IAssuredActionRestService assuredActionRestService;

    private readonly ReplaySubject<List<ActionTableRowModel>> actionsForDashboardSubject = new(1);
    private readonly ReplaySubject<List<ActionModel>> trackerActionsSubject = new(1);

    public AuditActionUiService(IAssuredActionRestService assuredActionRestService)
    {
        this.assuredActionRestService = assuredActionRestService;
    }

    /// <summary>
    /// AsObservable gives read-only streams, so only this service's Load methods can push values.
    /// </summary>
    public IObservable<List<ActionTableRowModel>> ActionsForDashboard => actionsForDashboardSubject.AsObservable();

    public IObservable<List<ActionModel>> TrackerActions => trackerActionsSubject.AsObservable();

    public async Task LoadActionsForDashboard()
    {
        var assuredActions = await assuredActionRestService.GetForAuditDashboardAsync();

        actionsForDashboardSubject.OnNext(assuredActions);
    }

    /// <summary>
    /// There is one tracker stream, so each call replaces the list for all subscribers, even ones
    /// showing a different audit.
    /// </summary>
    public async Task LoadTrackerActions(Guid auditId)
    {
        var trackerActions = await GetActionsForTrackerAsync(auditId);

        trackerActionsSubject.OnNext(trackerActions);
    }

    private async Task<List<ActionModel>> GetActionsForTrackerAsync(Guid auditId)
    {
        var assuredActions = await assuredActionRestService.GetByAuditForTracker(auditId);

        return assuredActions;
    }
}
