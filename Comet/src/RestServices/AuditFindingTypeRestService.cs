/*
 * CRUD client for audit finding types under "auditfindingtype". The list and create calls return
 * AuditFindingTypeModel, while read by id and update work with AuditFindingTypeUpdateModel
 * throughout. Any exception is logged under its method name and callers receive null, or nothing
 * for delete, so a null result must be checked before use.
 */
using Comet.Model.AuditFindingType;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

/// <summary>
/// Client for audit finding types. Failures are logged and reach callers as null, or nothing for
/// delete.
/// </summary>
public class AuditFindingTypeRestService(
	IRestService restService,
	ILogger<AuditFindingTypeRestService> logger)
	: RestServiceBase(logger),
		IAuditFindingTypeRestService,
		ITransientService
{
	private readonly IRestService restService = restService;

	public async Task<List<AuditFindingTypeModel>> GetAllAsync()
	{
		try
		{
			return await restService.GetAllAsync<AuditFindingTypeModel>("auditfindingtype");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetAllAsync));
			return null;
		}
	}

	public async Task<AuditFindingTypeUpdateModel> GetByIdAsync(Guid id)
	{
		try
		{
			return await restService.GetByIdAsync<AuditFindingTypeUpdateModel>($"auditfindingtype/{id}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetByIdAsync));
			return null;
		}
	}

	public async Task<AuditFindingTypeModel> PostAsync(AuditFindingTypeUpdateModel model)
	{
		try
		{
			return await restService.PostAsync<AuditFindingTypeModel>("auditfindingtype", model);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PostAsync));
			return null;
		}
	}

	public async Task<AuditFindingTypeUpdateModel> PutAsync(Guid id, AuditFindingTypeUpdateModel model)
	{
		try
		{
			// No type argument is given, so T is inferred from the model and the reply is read as
			// AuditFindingTypeUpdateModel, the type GetByIdAsync also returns.
			return await restService.PutAsync($"auditfindingtype/{id}", model);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PutAsync));
			return null;
		}
	}

	public async Task DeleteAsync(Guid id)
	{
		try
		{
			// The base route and the id go to DeleteAsync separately. A failed delete is only
			// logged, so the caller sees the same completion either way.
			await restService.DeleteAsync("auditfindingtype", id);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(DeleteAsync));
		}
	}
}
