/*
 * Forwards requests for documents attached to template section questions to IRestService under the
 * "audittemplatesectionquestiondocument" route. Besides CRUD, it uploads multipart file content
 * and reads files back from one "downloadfile/{id}" route, either as a Stream or as a byte array.
 * It also counts or lists documents per template question and adds or removes link entries through
 * separate "addlink" and "link" routes. Each method catches every exception and logs it with its
 * own name. Results then fall back to null, or to 0 for the count, so a failed count looks like a
 * question with no documents.
 */
using Comet.Model.AuditTemplateSectionQuestionDocument;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

public class AuditTemplateSectionQuestionDocumentRestService(IRestService restService, ILogger<AuditTemplateSectionQuestionDocumentRestService> logger) : RestServiceBase(logger),
	IAuditTemplateSectionQuestionDocumentRestService,
	ITransientService
{
	private readonly IRestService restService = restService;
	/// <summary>
	/// AddLink and DeleteLink write this prefix out literally instead of using the constant.
	/// </summary>
	private const string url = "audittemplatesectionquestiondocument";

	public async Task DeleteAsync(
		Guid id)
	{
		try
		{
			// Plain document deletion; link entries are removed through the "link" route in
			// DeleteLink instead.
			await restService.DeleteAsync(url, id);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(DeleteAsync));
		}
	}

	/// <summary>
	/// Requests the document from the same download route as DownloadFileByte.
	/// </summary>
	public async Task DownloadDocument(
		Guid id)
	{
		try
		{
			await restService.ReadByteAsyncById($"{url}/downloadfile/{id}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(DownloadDocument));
		}
	}

	public async Task<Stream> DownloadFile(Guid id)
	{
		try
		{
			// Uses the same route as DownloadFileByte; only the result type differs, a Stream here
			// and a byte array there, each null on failure.
			return await restService.ReadStreamAsyncById($"{url}/downloadfile/{id}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(DownloadFile));
			return null;
		}
	}

	public async Task<byte[]> DownloadFileByte(Guid id)
	{
		try
		{
			return await restService.ReadByteAsyncById($"{url}/downloadfile/{id}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(DownloadFileByte));
			return null;
		}
	}

	public async Task<List<AuditTemplateSectionQuestionDocumentModel>> GetAllAsync()
	{
		try
		{
			return await restService.GetAllAsync<AuditTemplateSectionQuestionDocumentModel>(url);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetAllAsync));
			return null;
		}
	}

	public async Task<int> GetDocumentCountByTemplateQuestionIdAsync(
		Guid id)
	{
		try
		{
			// For question id Q this reads "…/byquestion/Q/count" as an int; the same path without
			// "/count" returns the documents themselves in GetByTemplateQuestionIdAsync.
			return await restService.GetAsync<int>($"{url}/byquestion/{id}/count");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetDocumentCountByTemplateQuestionIdAsync));
			return 0;
		}
	}

	public async Task<List<AuditTemplateSectionQuestionDocumentModel>> GetByTemplateQuestionIdAsync(
		Guid id)
	{
		try
		{
			return await restService.GetAllAsync<AuditTemplateSectionQuestionDocumentModel>($"{url}/byquestion/{id}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetByTemplateQuestionIdAsync));
			return null;
		}
	}

	public async Task<AuditTemplateSectionQuestionDocumentModel> GetByIdAsync(
		Guid id)
	{
		try
		{
			return await restService.GetByIdAsync<AuditTemplateSectionQuestionDocumentModel>($"{url}/{id}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetByIdAsync));
			return null;
		}
	}

	public async Task<AuditTemplateSectionQuestionDocumentModel> PostAsync(
		AuditTemplateSectionQuestionDocumentModel model)
	{
		try
		{
			return await restService.PostAsync<AuditTemplateSectionQuestionDocumentModel>(url, model);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PostAsync));
			return null;
		}
	}

	public async Task<AuditTemplateSectionQuestionDocumentModel> PutAsync(
		Guid id,
		AuditTemplateSectionQuestionDocumentModel model)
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

	public async Task<AuditTemplateSectionQuestionDocumentModel> UploadFile(Guid id, MultipartFormDataContent content)
	{
		try
		{
			// The multipart content goes to "…/uploadfile/{id}" with the flag argument set to
			// true, and the reply is read as the document model.
			return await restService.PostFileAsync<AuditTemplateSectionQuestionDocumentModel>($"{url}/uploadfile/{id}", content, true);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(UploadFile));
			return null;
		}
	}

	public async Task<AuditTemplateSectionQuestionDocumentModel> AddLink(AuditTemplateSectionQuestionDocumentModel model)
	{
		try
		{
			// A link is created by posting the whole model to the "addlink" route, with no file
			// content involved.
			return await restService.PostAsync<AuditTemplateSectionQuestionDocumentModel>("audittemplatesectionquestiondocument/addlink", model);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(AddLink));
			return null;
		}
	}

	public async Task DeleteLink(Guid id)
	{
		try
		{
			// The id goes to the "link" sub-route, so a link entry is deleted through a different
			// route from a document in DeleteAsync.
			await restService.DeleteAsync("audittemplatesectionquestiondocument/link", id);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(DeleteLink));
		}
	}
}
