/*
 * Maps the action operations onto "actionentity" routes through IRestService: list, read, create,
 * two update forms and reopen. Every call sits in a try/catch that logs with the method name and
 * returns null or nothing, so exceptions from the REST layer do not reach callers.
 */
using Comet.Model.Action;
using Comet.Services.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

/// <summary>
/// Client for the actions of the Action Tracker. Failures are logged and reach callers as null, or
/// nothing.
/// </summary>
public class ActionEntityRestService(
	IRestService restService,
	ILogger<ActionEntityRestService> logger)
	: RestServiceBase(logger),
		IActionEntityRestService,
		ITransientService
{
	private readonly IRestService restService = restService;

	public async Task<List<ActionTableRowModel>> GetAllAsync()
	{
		try
		{
			return await restService.GetAllAsync<ActionTableRowModel>("actionentity");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetAllAsync));
			return null;
		}
	}

	public async Task<ActionModel> GetByIdAsync(Guid id)
	{
		try
		{
			return await restService.GetByIdAsync<ActionModel>($"actionentity/{id}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetByIdAsync));
			return null;
		}
	}

	public async Task<ActionModel> PostAsync(ActionUpdateModel model)
	{
		try
		{
			return await restService.PostAsync<ActionModel>("actionentity", model);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PostAsync));
			return null;
		}
	}

	public async Task<ActionModel> PutAsync(Guid id, ActionUpdateModel model)
	{
		try
		{
			// The path id comes from the argument, not from the body, which is an
			// ActionUpdateModel; the reply is read as ActionModel.
			return await restService.PutAsync<ActionModel>($"actionentity/{id}", model);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PutAsync));
			return null;
		}
	}

	public async Task<ActionModel> PutAsync(ActionModel model)
	{
		try
		{
			// Here the id is read from model.ActionEntityId and T is inferred from the model, so
			// both the body and the result are ActionModel. A null model throws inside the try and
			// ends as a logged null.
			return await restService.PutAsync($"actionentity/{model.ActionEntityId}", model);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PutAsync));
			return null;
		}
	}

	public async Task ReOpenAction(Guid id)
	{
		try
		{
			// Passes null as the payload, so the "/reopen" suffix alone names the operation; any
			// failure is swallowed and the caller sees normal completion.
			await restService.PutAsync($"actionentity/{id}/reopen", null);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(ReOpenAction));
		}
	}
}
