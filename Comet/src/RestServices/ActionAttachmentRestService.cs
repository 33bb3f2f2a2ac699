/*
 * Wraps the shared IRestService for the attachment endpoints under one base route. Every thrown
 * exception becomes a log entry plus a null result, or a silent return for delete. Each method
 * builds its path from the route and a Guid and makes a single forwarding call, so the only state
 * is the injected service and the fixed route.
 */
using Comet.Model.Models.Action;
using Comet.Services;
using Comet.Services.Intefaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

/// <summary>
/// Client for the files attached to an action, under "actionattachment". Failures are logged and
/// reach callers as null, or nothing.
/// </summary>
public class ActionAttachmentRestService : RestServiceBase, IActionAttachmentRestService, ITransientService
{
    private readonly IRestService restService;
    /// <summary>
    /// Base route for every path below. A Guid is appended in its default hyphenated form, e.g.
    /// "actionattachment/byaction/" followed by 36 characters.
    /// </summary>
    private readonly string url = "actionattachment";

    public ActionAttachmentRestService(IRestService restService, ILogger<ActionAttachmentRestService> logger) : base(logger)
    {
        this.restService = restService;
    }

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
            // Null stands for any failure here, so callers cannot tell a missing file from a
            // failed request.
            return null;
        }
    }

    public async Task<List<ActionAttachmentModel>> GetByAction(Guid id)
    {
        try
        {
            return await restService.GetAllAsync<ActionAttachmentModel>($"{url}/byaction/{id}");
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<ActionAttachmentModel> UploadFile(Guid id, MultipartFormDataContent content)
    {
        try
        {
            return await restService.PostFileAsync<ActionAttachmentModel>($"{url}/uploadfile/{id}", content, true);
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }
}
