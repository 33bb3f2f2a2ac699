/*
 * Forwards template section question requests to IRestService under the
 * "audittemplateSectionQuestion" route: fetch all or one, create, update, delete, and post a new
 * ordering. Each call catches every exception and logs it with its method name. After that, model
 * results are null, while DeleteAsync and PostOrderAsync just complete, leaving the log as the
 * only trace of the failure.
 */
using Comet.Model.AuditTemplateSectionQuestion;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

public class AuditTemplateSectionQuestionRestService(
	IRestService restService,
	ILogger<AuditTemplateSectionQuestionRestService> logger)
	: RestServiceBase(logger),
		IAuditTemplateSectionQuestionRestService,
		ITransientService
{
	private readonly IRestService restService = restService;
	/// <summary>
	/// Every route here starts from this value; ids are appended as "/{id}" and reordering uses
	/// "/order", for example "audittemplateSectionQuestion/order".
	/// </summary>
	private readonly string url = "audittemplateSectionQuestion";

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

	public async Task<List<AuditTemplateSectionQuestionModel>> GetAllAsync()
	{
		try
		{
			return await restService.GetAllAsync<AuditTemplateSectionQuestionModel>(url ?? "");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetAllAsync));
			return null;
		}
	}

	public async Task<AuditTemplateSectionQuestionModel> GetByIdAsync(
		Guid id)
	{
		try
		{
			return await restService.GetByIdAsync<AuditTemplateSectionQuestionModel>($"{url}/{id}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetByIdAsync));
			return null;
		}
	}

	public async Task<AuditTemplateSectionQuestionModel> PostAsync(
		AuditTemplateSectionQuestionModel model)
	{
		try
		{
			// The caller gets back the object the server returned, not the one passed in, or null
			// if the post throws.
			model = await restService.PostAsync<AuditTemplateSectionQuestionModel>(url ?? "", model);
			return model;
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PostAsync));
			return null;
		}
	}

	public async Task PostOrderAsync(
		List<AuditTemplateSectionQuestionModel> SectionQuestions)
	{
		try
		{
			// Reordering posts the whole question list in one request instead of one update per
			// question; the reply is not returned to the caller.
			await restService.PostAsync<List<AuditTemplateSectionQuestionModel>>($"{url}/order", SectionQuestions);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PostOrderAsync));
		}
	}

	public async Task<AuditTemplateSectionQuestionModel> PutAsync(
		Guid id,
		AuditTemplateSectionQuestionModel model)
	{
		try
		{
			// As with PostAsync, the parameter is replaced by the server's reply before it is
			// returned.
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
