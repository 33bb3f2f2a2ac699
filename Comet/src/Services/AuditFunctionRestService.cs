/*
 * Wraps the audit function REST routes on the injected IRestService: delete, list all, fetch one,
 * create and update. Each call catches any exception and logs it through the base LogException
 * with the method name. It then returns null, or simply returns for delete, so callers must check
 * results for null.
 */
using Comet.RestServices.Interfaces;
using Comet.Model.AuditFunction;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.Services;

public class AuditFunctionRestService : RestServiceBase, IAuditFunctionRestService, ITransientService
{
	private readonly IRestService restService;
	public AuditFunctionRestService(IRestService restService, ILogger<AuditFunctionRestService> logger) : base(logger)
	{
		this.restService = restService;
	}

	public async Task DeleteAsync(Guid id)
	{
		try
		{
			// Failures are only logged; the caller gets no signal that nothing was deleted.
			await restService.DeleteAsync<Guid>("auditfunction", id);

		}
		catch (Exception ex)
		{
			LogException(ex, nameof(DeleteAsync));
		}
	}

	public async Task<List<AuditFunctionModel>> GetAllAsync()
	{
		try
		{
			return await restService.GetAllAsync<AuditFunctionModel>("auditfunction");
		}
		catch (Exception ex)
		{
			LogException(ex, nameof(GetAllAsync));
			return null;
		}
	}

	public async Task<AuditFunctionUpdateModel> GetByIdAsync(Guid id)
	{
		try
		{
			// A single record comes back as the update model, not the list model that GetAllAsync
			// returns.
			return await restService.GetByIdAsync<AuditFunctionUpdateModel>($"auditfunction/{id}");
		}
		catch (Exception ex)
		{
			LogException(ex, nameof(GetByIdAsync));
			return null;
		}
	}

	public async Task<AuditFunctionModel> PostAsync(AuditFunctionUpdateModel model)
	{
		try
		{
			// Sends the update model and reads the response as the fuller AuditFunctionModel.
			return await restService.PostAsync<AuditFunctionModel, AuditFunctionUpdateModel>("auditfunction", model);
		}
		catch (Exception ex)
		{
			LogException(ex, nameof(PostAsync));
			return null;
		}
	}

	public async Task<AuditFunctionUpdateModel> PutAsync(Guid id, AuditFunctionUpdateModel model)
	{
		try
		{
			// Reassigning the parameter returns the server's copy; the caller's own variable still
			// points to the object it passed in.
			model = await restService.PutAsync<AuditFunctionUpdateModel>($"auditfunction/{id}", model);
			return model;
		}
		catch (Exception ex)
		{
			LogException(ex, nameof(PutAsync));
			return null;
		}
	}
}
