/*
 * Declares a generic attachment REST contract whose model type must derive from
 * AttachmentModelBase. It covers delete, byte download, listing, create, replace and multipart
 * upload. Callers that omit imagesOnly pass false.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Comet.Model.Models.Attachment;

namespace Comet.Assured.Services.Interfaces
{
    public interface IAttachmentsRestService<TAttachmentModel> where TAttachmentModel : AttachmentModelBase
    {
        Task DeleteAsync(Guid id);
        Task<byte[]> DownloadFileByte(Guid id);
        Task<List<TAttachmentModel>> GetAllAttachments(Guid id, bool imagesOnly = false);
        
        Task<TAttachmentModel> PostAsync(TAttachmentModel model);

        Task<TAttachmentModel> PutAsync(Guid id, TAttachmentModel model);

        Task<TAttachmentModel> UploadFile(Guid id, MultipartFormDataContent content);
    }
}
