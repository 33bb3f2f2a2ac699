/*
 * Manages audit criteria and the set of criteria chosen for one audit. Plain CRUD uses
 * "auditcriteria" and "auditcriteria/{id}". The selection uses "auditcriteria/audit/{auditId}"
 * with GET to read, POST to create and PUT to replace, so those three calls share one path and
 * differ only by verb. Errors are logged by method name and become null, or nothing for the
 * write-only calls.
 */
using Comet.Model.AuditCriteria;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

/// <summary>
/// Client for audit criteria and the criteria selected on an audit. Failures are logged and reach
/// callers as null, or nothing.
/// </summary>
public class AuditCriteriaRestService(
	IRestService restService,
	ILogger<AuditCriteriaRestService> logger)
	: RestServiceBase(logger),
		IAuditCriteriaRestService,
		ITransientService
{
	private readonly IRestService restService = restService;

	public async Task<List<AuditCriteriaModel>> GetAllAsync()
	{
		try
		{
			return await restService.GetAllAsync<AuditCriteriaModel>("auditcriteria");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetAllAsync));
			return null;
		}
	}

	public async Task<AuditCriteriaUpdateModel> GetByIdAsync(Guid id)
	{
		try
		{
			// Reads by id as AuditCriteriaUpdateModel, the same type PutAsync sends and returns.
			// The list and create calls return AuditCriteriaModel.
			return await restService.GetByIdAsync<AuditCriteriaUpdateModel>($"auditcriteria/{id}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetByIdAsync));
			return null;
		}
	}

	public async Task<AuditCriteriaModel> PostAsync(AuditCriteriaUpdateModel model)
	{
		try
		{
			return await restService.PostAsync<AuditCriteriaModel>("auditcriteria", model);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PostAsync));
			return null;
		}
	}

	public async Task<AuditCriteriaUpdateModel> PutAsync(Guid id, AuditCriteriaUpdateModel model)
	{
		try
		{
			return await restService.PutAsync($"auditcriteria/{id}", model);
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
			await restService.DeleteAsync("auditcriteria", id);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(DeleteAsync));
		}
	}

	public async Task<List<AuditCriteriaModel>> GetAuditCriteriaByAuditIdAsync(Guid auditId)
	{
		try
		{
			return await restService.GetAllAsync<AuditCriteriaModel>($"auditcriteria/audit/{auditId}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetAuditCriteriaByAuditIdAsync));
			return null;
		}
	}

	public async Task CreateSelectedAuditCriteriaAsync(Guid auditId, List<Guid> selectedAuditCriteriaIds)
	{
		try
		{
			// Posts the list of selected ids as the body, with false as the third argument. No
			// result is read, and an empty list is sent as it is.
			await restService.PostAsync($"auditcriteria/audit/{auditId}", selectedAuditCriteriaIds, false);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(CreateSelectedAuditCriteriaAsync));
		}
	}

	public async Task UpdateSelectedAuditCriteriaAsync(Guid auditId, List<Guid> newAuditCriteriaIds)
	{
		try
		{
			// Uses the same path as the create but sends it with PUT and the new id list, so the
			// whole selection goes out each time.
			await restService.PutAsync($"auditcriteria/audit/{auditId}", newAuditCriteriaIds);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(UpdateSelectedAuditCriteriaAsync));
		}
	}
}
