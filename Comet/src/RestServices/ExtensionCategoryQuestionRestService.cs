/*
 * Reads the considerations of an extension investigation in two forms and flips the flag on one
 * consideration. Both reads take the extension investigation id and return lists, one of
 * ExtensionCategoryQuestionModel and one of ExtensionInfoItemNoteModel; the toggle takes a
 * question id instead. Errors are logged by method name and turned into null, or nothing for the
 * toggle.
 */
using Comet.Model.ExtensionCategoryQuestion;
using Comet.Model.ExtensionInfoItemNote;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

/// <summary>
/// Client for the considerations of an expert extension. Failures are logged and reach callers as
/// null, or nothing for the toggle.
/// </summary>
public class ExtensionCategoryQuestionRestService(
	IRestService restService,
	ILogger<ExtensionCategoryQuestionRestService> logger)
	: RestServiceBase(logger),
		IExtensionCategoryQuestionRestService,
		ITransientService
{
	private readonly IRestService restService = restService;

	public async Task<List<ExtensionCategoryQuestionModel>> GetConsiderations(Guid extensionInvestigationId)
	{
		try
		{
			return await restService.GetAllAsync<ExtensionCategoryQuestionModel>($"extensioncategoryquestion/considerations/{extensionInvestigationId}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetConsiderations));
			return null;
		}
	}

	public async Task<List<ExtensionInfoItemNoteModel>> GetInfoItemConsiderations(Guid extensionInvestigationId)
	{
		try
		{
			return await restService.GetAllAsync<ExtensionInfoItemNoteModel>($"extensioncategoryquestion/infoitemconsiderations/{extensionInvestigationId}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetInfoItemConsiderations));
			return null;
		}
	}

	public async Task ToggleAnswerConsidered(Guid extensionCategoryQuestionId)
	{
		try
		{
			// The PUT carries null as its payload, so the request path alone names the operation.
			// No result is read, so the caller does not learn the new state.
			await restService.PutAsync($"extensioncategoryquestion/{extensionCategoryQuestionId}/toggleconsidered", null);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(ToggleAnswerConsidered));
		}
	}
}
