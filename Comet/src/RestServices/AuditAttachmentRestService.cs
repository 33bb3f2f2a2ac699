/*
 * Exposes audit attachment operations (delete, download, list, create, update, upload) over the
 * injected IRestService. Each method builds its route from the fixed base plus an id and leaves
 * the HTTP work to that service. Failures are caught and passed to LogException from
 * RestServiceBase, so no exception reaches the caller.
 */
using Comet.Assured.Services.Interfaces;
using Comet.Model.Models.AuditAttachment;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

/// <summary>
/// Wraps the attachment endpoints under "auditattachment". Each call logs a failure and returns null
/// or nothing, so callers must check for null rather than catch.
/// </summary>
public class AuditAttachmentRestService : RestServiceBase, IAttachmentsRestService<AuditAttachmentModel>, ITransientService
{

    private readonly IRestService restService;
    /// <summary>
    /// Every route in this class starts with this value, so changing it moves all six calls.
    /// </summary>
    private readonly string url = "auditattachment";

    public AuditAttachmentRestService(IRestService restService, ILogger<AuditAttachmentRestService> logger) : base(logger)
    {
        this.restService = restService;
    }

    /// <summary>
    /// The exception is swallowed, so the returned task completes the same way whether or not the
    /// delete worked.
    /// </summary>
    public async Task DeleteAsync(Guid id)
    {
        try
        {
            await restService.DeleteAsync(url, id);
        }
        catch (Exception ex)
        {
            // LogException fills in the caller's name, so the log reads
            // "AuditAttachmentRestService.DeleteAsync failed".
            LogException(ex);
        }
    }

    public async Task<byte[]> DownloadFileByte(Guid id)
    {
        try
        {
            // For an id g this requests "auditattachment/downloadfile/g".
            return await restService.ReadByteAsyncById($"{url}/downloadfile/{id}");
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<List<AuditAttachmentModel>> GetAllAttachments(Guid id, bool imagesOnly)
    {
        try
        {
            // The route carries the bool as text, for example ".../attachmentsbyauditid/{id}/True"
            // when imagesOnly is set.
            return await restService.GetAllAsync<AuditAttachmentModel>($"{url}/attachmentsbyauditid/{id}/{imagesOnly}");

        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }


    public async Task<AuditAttachmentModel> PostAsync(AuditAttachmentModel model)
    {
        try
        {
            return await restService.PostAsync<AuditAttachmentModel>(url, model);
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }


    public async Task<AuditAttachmentModel> PutAsync(Guid id, AuditAttachmentModel model)
    {
        try
        {
            // The result replaces the argument, so the caller gets the model the API sent back,
            // not the one it passed in.
            model = await restService.PutAsync<AuditAttachmentModel>($"{url}/{id}", model);
            return model;
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<AuditAttachmentModel> UploadFile(Guid id, MultipartFormDataContent content)
    {
        try
        {
            // The caller builds and owns the multipart content; the id only selects the route
            // "auditattachment/uploadfile/{id}".
            return await restService.PostFileAsync<AuditAttachmentModel>($"{url}/uploadfile/{id}", content,true);
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }
}
