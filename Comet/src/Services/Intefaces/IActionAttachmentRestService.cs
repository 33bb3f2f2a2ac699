/*
 * Asynchronous contract for the attachments of an action: list by action id, upload as multipart
 * form content, download as raw bytes, and delete.
 */
using Comet.Model.Models.Action;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Comet.Services.Intefaces
{
    public interface IActionAttachmentRestService : ITransientService
    {
        Task DeleteAsync(Guid id);
        Task<byte[]> DownloadFileByte(Guid id);
        Task<List<ActionAttachmentModel>> GetByAction(Guid id);
        Task<ActionAttachmentModel> UploadFile(Guid id, MultipartFormDataContent content);
    }
}
