/*
 * Extends IAttachmentsUiService with overloads for three audit attachment model types, one each
 * for download, image update and delete.
 */
using Comet.Model.Models.Attachment;
using System.Threading.Tasks;
using Comet.Model.AuditSectionQuestionAttachment;
using Comet.Model.AuditSectionQuestionFindingDocument;
using Comet.Model.Models.AuditAttachment;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System;

namespace Comet.Assured.Services.Interfaces
{
    public interface IAuditAttachmentsUiService : IAttachmentsUiService, IUiService
    {
        /// <summary>
        /// Overloads are resolved at compile time from the argument's static type, so the argument
        /// must be typed as one of the three models.
        /// </summary>
        Task<byte[]> DownloadFileAsync(AuditAttachmentModel model);
        Task<byte[]> DownloadFileAsync(AuditSectionQuestionAttachmentModel model);
        Task<byte[]> DownloadFileAsync(AuditSectionQuestionFindingDocumentModel model);
        Task UpdateImageAsync(Guid id, AuditAttachmentModel image);
        Task UpdateImageAsync(Guid id, AuditSectionQuestionAttachmentModel image);
        Task UpdateImageAsync(Guid id, AuditSectionQuestionFindingDocumentModel image);
        /// <summary>
        /// Delete takes both an id and the model, while download takes the model alone.
        /// </summary>
        Task DeleteAttachmentAsync(Guid id, AuditAttachmentModel model);
        Task DeleteAttachmentAsync(Guid id, AuditSectionQuestionAttachmentModel model);
        Task DeleteAttachmentAsync(Guid id, AuditSectionQuestionFindingDocumentModel model);
    }
}
