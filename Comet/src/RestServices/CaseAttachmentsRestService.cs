/*
 * Wraps the shared IRestService for the attachment endpoints under the "caseattachment" route. It
 * can delete an attachment, download its raw bytes, list a case's attachments, create or update an
 * attachment model, and upload multipart file content. Each method builds a relative route from
 * the url field and an id, then awaits one call. On any exception it logs through the base class's
 * LogException and returns null, or nothing in DeleteAsync, so callers check for null rather than
 * catch. No state is shared beyond the injected rest service and the fixed route prefix.
 */
using Comet.Assured.Services.Interfaces;
using Comet.Model.Models.CaseAttachment;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

public class CaseAttachmentsRestService : RestServiceBase, IAttachmentsRestService<CaseAttachmentModel>, ITransientService
{

    private readonly IRestService restService;
    /// <summary>
    /// Prefix for every route here; for example, DownloadFileByte builds
    /// "caseattachment/downloadfile/{id}" from it.
    /// </summary>
    private readonly string url = "caseattachment";

    public CaseAttachmentsRestService(IRestService restService, ILogger<CaseAttachmentsRestService> logger) : base(logger)
    {
        this.restService = restService;
    }

    /// <summary>
    /// Failures are only logged, so the caller gets a completed task and cannot tell whether the
    /// delete happened.
    /// </summary>
    public async Task DeleteAsync(Guid id)
    {
        try
        {
            await restService.DeleteAsync(url, id);
        }
        catch (Exception ex)
        {
            LogException(ex);
        }
    }

    public async Task<byte[]> DownloadFileByte(Guid id)
    {
        try
        {
            return await restService.ReadByteAsyncById($"{url}/downloadfile/{id}");
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<List<CaseAttachmentModel>> GetAllAttachments(Guid id, bool imagesOnly)
    {
        try
        {
            // The bool is formatted into the path by string interpolation, so imagesOnly true
            // gives ".../attachmentsbycaseid/{id}/True" with a capital T.
            return await restService.GetAllAsync<CaseAttachmentModel>($"{url}/attachmentsbycaseid/{id}/{imagesOnly}");

        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }


    public async Task<CaseAttachmentModel> PostAsync(CaseAttachmentModel model)
    {
        try
        {
            return await restService.PostAsync<CaseAttachmentModel>(url, model);
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }


    public async Task<CaseAttachmentModel> PutAsync(Guid id, CaseAttachmentModel model)
    {
        try
        {
            model = await restService.PutAsync<CaseAttachmentModel>($"{url}/{id}", model);
            return model;
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<CaseAttachmentModel> UploadFile(Guid id, MultipartFormDataContent content)
    {
        try
        {
            // Forwards the caller's multipart content to "caseattachment/uploadfile/{id}" and
            // reads the response as a CaseAttachmentModel.
            return await restService.PostFileAsync<CaseAttachmentModel>($"{url}/uploadfile/{id}", content,true);
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }
}
