/*
 * Forwards audit template section requests to IRestService under the "audittemplatesection" route:
 * list, fetch, create, update, delete and reorder. Every method catches all exceptions and logs
 * them with its own name. After that, model results are null and the void methods complete
 * normally, so callers learn of failures only through null values or the log.
 */
using Comet.Model.AuditTemplateSection;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

public class AuditTemplateSectionRestService(
	IRestService restService,
	ILogger<AuditTemplateSectionRestService> logger)
	: RestServiceBase(logger),
		IAuditTemplateSectionRestService,
		ITransientService
{
	private readonly IRestService restService = restService;
	/// <summary>
	/// Base route; single items use "audittemplatesection/{id}" and ordering uses
	/// "audittemplatesection/order".
	/// </summary>
	private readonly string url = "audittemplatesection";

	public async Task DeleteAsync(
		Guid id)
	{
		try
		{
			await restService.DeleteAsync(url, id);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(DeleteAsync));
		}
	}

	public async Task<List<AuditTemplateSectionModel>> GetAllAsync()
	{
		try
		{
			return await restService.GetAllAsync<AuditTemplateSectionModel>(url ?? "");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetAllAsync));
			return null;
		}
	}

	public async Task<AuditTemplateSectionModel> GetByIdAsync(
		Guid id)
	{
		try
		{
			return await restService.GetByIdAsync<AuditTemplateSectionModel>($"{url}/{id}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetByIdAsync));
			return null;
		}
	}

	public async Task<AuditTemplateSectionModel> PostAsync(
		AuditTemplateSectionModel model)
	{
		try
		{
			// The returned model is the server's reply, which replaces the argument; it is null on
			// failure.
			model = await restService.PostAsync<AuditTemplateSectionModel>(url ?? "", model);
			return model;
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PostAsync));
			return null;
		}
	}

	public async Task PostOrderAsync(
		List<AuditTemplateSectionModel> sections)
	{
		try
		{
			// The full section list goes out in one post to the order route, and any reply is not
			// passed back to the caller.
			await restService.PostAsync<List<AuditTemplateSectionModel>>($"{url}/order", sections);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PostOrderAsync));
		}
	}

	public async Task<AuditTemplateSectionModel> PutAsync(
		Guid id,
		AuditTemplateSectionModel model)
	{
		try
		{
			model = await restService.PutAsync($"{url}/{id}", model);
			return model;
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PutAsync));
			return null;
		}
	}
}
