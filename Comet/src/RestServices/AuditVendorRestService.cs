/*
 * Forwards audit vendor requests to IRestService under the "auditvendor" route using two model
 * shapes. AuditVendorModel is used for the list and for the reply to a create;
 * AuditVendorUpdateModel is used for a single fetch, the create body and update. All exceptions
 * are caught and logged with the method name. Failures then give null, and DeleteAsync simply
 * completes.
 */
using Comet.Model.AuditVendor;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

public class AuditVendorRestService(
	IRestService restService,
	ILogger<AuditVendorRestService> logger)
	: RestServiceBase(logger),
		IAuditVendorRestService,
		ITransientService
{
	private readonly IRestService restService = restService;

	public async Task DeleteAsync(
		Guid id)
	{
		try
		{
			await restService.DeleteAsync("auditvendor", id);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(DeleteAsync));
		}
	}

	public async Task<List<AuditVendorModel>> GetAllAsync()
	{
		try
		{
			return await restService.GetAllAsync<AuditVendorModel>("auditvendor");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetAllAsync));
			return null;
		}
	}

	public async Task<AuditVendorUpdateModel> GetByIdAsync(
		Guid id)
	{
		try
		{
			// A single vendor is read as the update model rather than as AuditVendorModel, so it
			// can be edited and sent back through PutAsync.
			return await restService.GetByIdAsync<AuditVendorUpdateModel>($"auditvendor/{id}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetByIdAsync));
			return null;
		}
	}

	public async Task<AuditVendorModel> PostAsync(
		AuditVendorUpdateModel model)
	{
		try
		{
			// The generic arguments differ here, AuditVendorModel and AuditVendorUpdateModel,
			// matching this method's return type and its parameter type.
			return await restService.PostAsync<AuditVendorModel, AuditVendorUpdateModel>("auditvendor", model);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PostAsync));
			return null;
		}
	}

	public async Task<AuditVendorUpdateModel> PutAsync(
		Guid id,
		AuditVendorUpdateModel model)
	{
		try
		{
			// The server's reply replaces the argument, so the caller gets the update model as
			// returned, or null if the call throws.
			model = await restService.PutAsync($"auditvendor/{id}", model);
			return model;
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PutAsync));
			return null;
		}
	}
}
