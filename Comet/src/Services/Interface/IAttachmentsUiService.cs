/*
 * UI service that exposes documents and images as two separate observable lists. It offers calls
 * to load, upload, update, delete, link and download attachments. Unlike the other UI services
 * here, it does not extend IUiService.
 */
using Comet.Model.Models.Attachment;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Comet.Services.Interface
{
    public interface IAttachmentsUiService
    {
        IObservable<List<AttachmentModelBase>> Documents { get; }

        IObservable<List<AttachmentModelBase>> Images { get; }

        Task LoadAllDocumentsAsync(Guid id);

        Task LoadAllImagesAsync(Guid id);

        Task UpdateImageAsync(Guid id, AttachmentModelBase image);

        Task UploadAttachmentAsync(Guid id, MultipartFormDataContent content);

        Task DeleteAttachmentAsync(Guid id, AttachmentModelBase model);

        Task<AttachmentModelBase> AddLinkAsync(Guid id, AttachmentModelBase model);
        /// <summary>
        /// Returns the file content for the given attachment model as a byte array.
        /// </summary>
        Task<byte[]> DownloadFileAsync(AttachmentModelBase model);
    }
}
