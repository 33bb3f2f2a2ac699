/*
 * Forwards audit type requests to IRestService with route strings written inline rather than held
 * in a field. Besides CRUD it has two dashboard reads: all types from
 * "audittype/get-all-for-dashboard", and one type chosen by assuranceTypeId. Each method catches
 * every exception and logs it with its own name. After that, model results are null and
 * DeleteAsync just completes.
 */
using Comet.Model.AuditType;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

public class AuditTypeRestService(
	IRestService restService,
	ILogger<AuditTypeRestService> logger)
	: RestServiceBase(logger),
		IAuditTypeRestService,
		ITransientService
{
	private readonly IRestService restService = restService;

	public async Task DeleteAsync(
		Guid id)
	{
		try
		{
			await restService.DeleteAsync("audittype", id);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(DeleteAsync));
		}
	}

	public async Task<List<AuditTypeModel>> GetAllAsync()
	{
		try
		{
			return await restService.GetAllAsync<AuditTypeModel>("audittype");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetAllAsync));
			return null;
		}
	}

	public async Task<AuditTypeModel> GetByIdAsync(
		Guid id)
	{
		try
		{
			return await restService.GetByIdAsync<AuditTypeModel>($"audittype/{id}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetByIdAsync));
			return null;
		}
	}

	public async Task<AuditTypeModel> PostAsync(
		AuditTypeModel model)
	{
		try
		{
			// Both generic arguments are AuditTypeModel, so the same type is both posted and read
			// back.
			return await restService.PostAsync<AuditTypeModel, AuditTypeModel>("audittype", model);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PostAsync));
			return null;
		}
	}

	public async Task<AuditTypeModel> PutAsync(Guid id, AuditTypeModel updateModel)
	{
		try
		{
			// The generic type is given explicitly, and the reply is returned directly rather than
			// first being assigned back to updateModel.
			return await restService.PutAsync<AuditTypeModel>($"audittype/{id}", updateModel);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PutAsync));
			return null;
		}
	}

	public async Task<List<AuditTypeModel>> GetAllForDashboard()
	{
		try
		{
			// The dashboard list has its own route, separate from the plain "audittype" list in
			// GetAllAsync.
			return await restService.GetAllAsync<AuditTypeModel>("audittype/get-all-for-dashboard");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetAllForDashboard));
			return null;
		}
	}

	public async Task<AuditTypeModel> GetForDashboard(Guid assuranceTypeId)
	{
		try
		{
			// The assuranceTypeId goes into the path, so id T requests
			// "audittype/get-for-dashboard/T", and the reply is read as a single AuditTypeModel.
			return await restService.GetByIdAsync<AuditTypeModel>($"audittype/get-for-dashboard/{assuranceTypeId}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetForDashboard));
			return null;
		}
	}
}
