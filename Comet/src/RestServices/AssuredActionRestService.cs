/*
 * Covers remedial actions tied to audit findings and audits, all under "assuredaction". The
 * element type of a read depends on the route: AssuredActionModel per finding, ActionTableRowModel
 * for the dashboard, and ActionModel for the tracker view of an audit. Failures are logged by
 * method name and turned into null, or a silent return for delete.
 */
using Comet.Model.Action;
using Comet.Model.Models.AssuredAction;
using Comet.Services.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

/// <summary>
/// Client for the remedial actions of audit findings. Failures are logged and reach callers as null,
/// or nothing for delete.
/// </summary>
public class AssuredActionRestService(
	IRestService restService,
	ILogger<AssuredActionRestService> logger)
	: RestServiceBase(logger),
		IAssuredActionRestService,
		ITransientService
{
	private readonly IRestService restService = restService;

	public async Task<AssuredActionModel> PostAsync(AssuredActionUpdateModel model)
	{
		try
		{
			return await restService.PostAsync<AssuredActionModel>("assuredaction", model);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PostAsync));
			return null;
		}
	}

	public async Task<List<AssuredActionModel>> GetByFindingIdAsync(Guid findingId)
	{
		try
		{
			return await restService.GetAllAsync<AssuredActionModel>($"assuredaction/finding/{findingId}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetByFindingIdAsync));
			return null;
		}
	}

	public async Task DeleteAsync(Guid id)
	{
		try
		{
			// The base route and the id go to DeleteAsync separately, and IRestService joins them.
			// Because the catch swallows errors, callers cannot confirm that the delete happened.
			await restService.DeleteAsync("assuredaction", id);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(DeleteAsync));
		}
	}

	public async Task<List<ActionTableRowModel>> GetForAuditDashboardAsync()
	{
		try
		{
			return await restService.GetAllAsync<ActionTableRowModel>("assuredaction/dashboard");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetForAuditDashboardAsync));
			return null;
		}
	}

	public async Task<List<ActionModel>> GetByAuditForTracker(Guid auditId)
	{
		try
		{
			// The audit id sits between "audit/" and "/tracker", e.g.
			// "assuredaction/audit/{auditId}/tracker".
			return await restService.GetAllAsync<ActionModel>($"assuredaction/audit/{auditId}/tracker");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetByAuditForTracker));
			return null;
		}
	}
}
