using System;
using System.Threading.Tasks;
using Comet.Model.Models.CaseAttachment;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Interface of Case Attachments Ui Service
    /// </summary>
    public interface ICaseAttachmentsUiService : IAttachmentsUiService, IUiService
    {
        /// <summary>
        /// Downloads Case Attachments 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<byte[]> DownloadFileAsync(CaseAttachmentModel model);
        /// <summary>
        /// Updates Case Image
        /// </summary>
        /// <param name="id"></param>
        /// <param name="image"></param>
        /// <returns></returns>
        Task UpdateImageAsync(Guid id, CaseAttachmentModel image);
        /// <summary>
        /// Deletes Case Attachment
        /// </summary>
        /// <param name="id"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        Task DeleteAttachmentAsync(Guid id, CaseAttachmentModel model);
    }
}
