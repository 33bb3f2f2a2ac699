/*
 * Holds the latest audit log list for one audit and replays it to subscribers; LoadAssureAuditLog
 * fetches by audit id and emits whatever the REST service returns.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Model.AuditLog;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Services;

public class AssuredToolbarUiService : IAssuredToolbarUiService, IUiService
{
    private readonly IAuditRestService auditRestService;
    /// <summary>
    /// Size 1, so late subscribers get only the last loaded list.
    /// </summary>
    private readonly ReplaySubject<List<AuditLogModel>> auditLogSubject = new(1);

    public AssuredToolbarUiService(IAuditRestService auditRestService)
    {
        this.auditRestService = auditRestService;
    }

    public IObservable<List<AuditLogModel>> AuditLog => auditLogSubject.AsObservable();

    public async Task LoadAssureAuditLog(Guid auditId)
    {

        var logs = await auditRestService.GetAuditLogByAuditId(auditId);
        auditLogSubject.OnNext(logs);
    }
}
