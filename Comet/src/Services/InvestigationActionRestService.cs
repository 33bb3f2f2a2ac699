/*
 * Client for investigation action REST routes: CRUD on single actions, link creation, removal from
 * a root cause, dashboard queries, and lookups by investigation or root cause. Each method catches
 * exceptions, logs them with its own name through LogException, and returns null, false, or
 * nothing. DeleteFromRootCauseAsync alone reports success as a bool. Dashboard queries send their
 * filter or paging request as a POST body rather than in the URL.
 */
using Comet.Model.Models.Action;
using Comet.Model.Action;
using Comet.Model.InvestigationAction;
using Comet.Model.Models.Paging;
using Comet.Services.Interface;
using Comet.Services.Interfaces;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;
using Comet.RestServices.Interfaces;

namespace Comet.Services;

public class InvestigationActionRestService : RestServiceBase, IInvestigationActionRestService, ITransientService
{
	/// <summary>
	/// Several routes below spell out "investigationaction" literally instead of using this
	/// constant, so changing it moves only the routes that interpolate url.
	/// </summary>
	private const string url = "investigationaction";
	private readonly IRestService restService;
	public InvestigationActionRestService(IRestService restService, ILogger<InvestigationActionRestService> logger) : base(logger)
	{
		this.restService = restService;
	}

	#region

	public async Task<InvestigationActionModel> GetAsync(Guid id)
	{
		try
		{
			return await restService.GetAsync<InvestigationActionModel>($"{url}/{id}");
		}
		catch (Exception ex)
		{
			LogException(ex, nameof(GetAsync));
			return null;
		}
	}
	public async Task<InvestigationActionModel> PostAsync(InvestigationActionUpdateModel model)
	{
		try
		{
			return await restService.PostAsync<InvestigationActionModel, InvestigationActionUpdateModel>(url, model);
		}
		catch (Exception ex)
		{
			LogException(ex, nameof(PostAsync));
			return null;
		}
	}
	/// <summary>
	/// Overload chosen by argument type: a link model goes to the links sub-route, and an update
	/// model goes to the base route.
	/// </summary>
	public async Task<InvestigationActionModel> PostAsync(InvestigationActionLinkModel model)
	{
		try
		{
			return await restService.PostAsync<InvestigationActionModel, InvestigationActionLinkModel>($"investigationaction/links", model);
		}
		catch (Exception ex)
		{
			LogException(ex, nameof(PostAsync));
			return null;
		}
	}
	public async Task<InvestigationActionModel> PutAsync(Guid id, InvestigationActionUpdateModel model)
	{
		try
		{
			// Update sends the update model but reads back the full InvestigationActionModel.
			return await restService.PutAsync<InvestigationActionModel>($"{url}/{id}", model);
		}
		catch (Exception ex)
		{
			LogException(ex, nameof(PutAsync));
			return null;
		}
	}
	public async Task DeleteAsync(Guid id)
	{
		try
		{
			// A failed delete is logged and swallowed; use DeleteFromRootCauseAsync's bool pattern
			// when the caller needs to know.
			await restService.DeleteAsync<Guid>(url, id);
		}
		catch (Exception ex)
		{
			LogException(ex, nameof(DeleteAsync));
		}
	}
	public async Task<bool> DeleteFromRootCauseAsync(Guid investigationActionId)
	{
		try
		{
			await restService.DeleteAsync<Guid>($"investigationaction/deletefromrootcause", investigationActionId);
			// True is returned only when the delete call completes without throwing; any exception
			// yields false after logging.
			return true;
		}
		catch (Exception ex)
		{
			LogException(ex, nameof(DeleteFromRootCauseAsync));
			return false;
		}
	}

	#endregion

	#region Dashboard

	public async Task<List<ActionTableRowModel>> GetFilteredActionsForDashboardAsync(FieldRequestModel request)
	{
		try
		{
			// The field filter travels in the POST body, and the response is a plain list with no
			// paging data.
			return await restService.PostAsync<List<ActionTableRowModel>>($"investigationaction/dashboard/fields", request);
		}
		catch (Exception ex)
		{
			LogException(ex, nameof(GetFilteredActionsForDashboardAsync));
			return null;
		}
	}

	public async Task<PagedModel<ActionTableRowModel>> GetForDashboardPagedAsync(PagedRequestModel request)
	{
		try
		{
			// The paged request is posted and the server returns a PagedModel wrapping the page of
			// rows.
			return await restService.PostAsync<PagedModel<ActionTableRowModel>>($"investigationaction/dashboard", request);
		}
		catch (Exception ex)
		{
			LogException(ex, nameof(GetForDashboardPagedAsync));
			return null;
		}
	}

	#endregion

	public async Task<List<InvestigationActionModel>> GetByInvestigation(Guid id)
	{
		try
		{
			return await restService.GetAllAsync<InvestigationActionModel>($"{url}/getbyinvestigation/{id}");
		}
		catch (Exception ex)
		{
			LogException(ex, nameof(GetByInvestigation));
			return null;
		}
	}
	public async Task<List<InvestigationActionModel>> GetByRootCauseId(Guid rootCauseId)
	{
		try
		{
			return await restService.GetAllAsync<InvestigationActionModel>($"{url}/getbyrootcauseid/{rootCauseId}");
		}
		catch (Exception ex)
		{
			LogException(ex, nameof(GetByRootCauseId));
			return null;
		}
	}
	public async Task<List<ActionModel>> GetByInvestigationForTracker(Guid id)
	{
		try
		{
			// The tracker view returns ActionModel rows rather than InvestigationActionModel.
			return await restService.GetAllAsync<ActionModel>($"{url}/getbyinvestigationtracker/{id}");
		}
		catch (Exception ex)
		{
			LogException(ex, nameof(GetByInvestigationForTracker));
			return null;
		}
	}
	/// <summary>
	/// Not async: the task is returned directly, so this catch sees only exceptions raised while
	/// starting the call, and a faulted task reaches the caller's await unlogged.
	/// </summary>
	public Task<List<ActionLookupModel>> GetActionLookupForRootCause(Guid investigationId, Guid rootCauseId)
	{
		try
		{
			return restService.GetAllAsync<ActionLookupModel>($"{url}/getactionlookupforrootcase/{investigationId}/{rootCauseId}");
		}
		catch (Exception ex)
		{
			LogException(ex, nameof(GetActionLookupForRootCause));
			return null;
		}
	}
}
