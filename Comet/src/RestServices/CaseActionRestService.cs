/*
 * Forwards case action requests to IRestService under the "caseaction" route, with dependencies
 * set in an explicit constructor. It creates case actions and fetches the actions for a case
 * action tracker id. It also runs two dashboard queries as POSTs, one paged and one
 * field-filtered, both returning ActionTableRowModel rows. Every exception is caught and logged
 * with the method name, and the method then returns null.
 */
using Comet.Model.Action;
using Comet.Model.Models;
using Comet.Model.Models.CaseAction;
using Comet.Model.Models.Paging;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

public class CaseActionRestService : RestServiceBase, ICaseActionRestService, ITransientService
{
	/// <summary>
	/// Only PostAsync and GetByCaseActionTrackerId build routes from this constant; the two
	/// dashboard queries write "caseaction" out literally.
	/// </summary>
	private const string url = "caseaction";
	private readonly IRestService restService;

	public CaseActionRestService(
		IRestService restService,
		ILogger<CaseActionRestService> logger) : base(logger)
	{
		this.restService = restService;
	}

	public async Task<CaseActionModel> PostAsync(
		CaseActionUpdateModel model)
	{
		try
		{
			// The request type is CaseActionUpdateModel, and the reply is read as the fuller
			// CaseActionModel.
			return await restService.PostAsync<CaseActionModel, CaseActionUpdateModel>(url, model);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PostAsync));
			return null;
		}
	}

	public async Task<List<ActionModel>> GetByCaseActionTrackerId(
		Guid id)
	{
		try
		{
			// For tracker id X this requests "caseaction/getbycaseactiontracker/X" and returns
			// ActionModel items, not case action models.
			return await restService.GetAllAsync<ActionModel>($"{url}/getbycaseactiontracker/{id}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetByCaseActionTrackerId));
			return null;
		}
	}

	public async Task<PagedModel<ActionTableRowModel>> GetPagedCaseActionsForDashboardAsync(
		PagedRequestModel request)
	{
		try
		{
			// The paging request is posted as the body, and the reply is one PagedModel wrapping
			// the table rows.
			return await restService.PostAsync<PagedModel<ActionTableRowModel>>($"caseaction/caseactions", request);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetPagedCaseActionsForDashboardAsync));
			return null;
		}
	}

	public async Task<List<ActionTableRowModel>> GetFilteredCaseActionsDashboardAsync(FieldRequestModel request)
	{
		try
		{
			// The field request is posted to a route ending in a slash, and the reply is a plain
			// row list with no paging wrapper.
			return await restService.PostAsync<List<ActionTableRowModel>>($"caseaction/caseactions/fields/", request);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetFilteredCaseActionsDashboardAsync));
			return null;
		}
	}
}
