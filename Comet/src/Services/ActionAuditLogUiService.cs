/*
 * Keeps the latest audit log list for one action and pushes it to subscribers. Loading fetches the
 * list through the REST service and emits it. Adding a log posts it, then reloads and re-emits the
 * list for the returned entry's EntityId.
 */
using System.Reactive.Subjects;
using System.Reactive.Linq;
using Comet.Model.AuditLog;
using Comet.Services.Interface;
using Comet.Services.Interfaces;
using Comet.Shared.Abstractions;

namespace Comet.Services;

public class ActionAuditLogUiService : IActionAuditLogUiService, IUiService
{
	private readonly IActionAuditLogRestService actionAuditLogRestService;
	/// <summary>
	/// Buffer size 1 replays only the most recent list to a new subscriber; before the first load,
	/// subscribers receive nothing.
	/// </summary>
	private readonly ReplaySubject<List<AuditLogModel>> actionLogsSubject = new(1);

	public ActionAuditLogUiService(IActionAuditLogRestService actionAuditLogRestService)
	{
		this.actionAuditLogRestService = actionAuditLogRestService;
	}

	public IObservable<List<AuditLogModel>> ActionLogs => actionLogsSubject.AsObservable();

	public async Task LoadActionLogsByActionId(Guid actionEntityId)
	{

		var logs = await GetInvestigationActionLogsByActionIdAsync(actionEntityId);
		actionLogsSubject.OnNext(logs);
	}

	public async Task<AuditLogModel> AddActionLogAsync(AuditLogModel investigationActionLog)
	{
		var actionLog = await actionAuditLogRestService.PostAsync(investigationActionLog);
		// A null post result skips the reload and is handed back to the caller unchanged.
		if (actionLog is not null)
		{
			await LoadActionLogsByActionId(actionLog.EntityId);
		}
		return actionLog;
	}

	private async Task<List<AuditLogModel>> GetInvestigationActionLogsByActionIdAsync(Guid actionEntityId)
	{

		return await actionAuditLogRestService.GetByActionIdAsync(actionEntityId);
	}
}
