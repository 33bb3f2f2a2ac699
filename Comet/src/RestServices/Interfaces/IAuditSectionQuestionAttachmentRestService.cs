/*
 * Extends the generic attachments contract for audit question attachments. It adds a stream
 * download, a full list, a lookup by audit question id and a lookup by attachment id.
 */
using Comet.Assured.Services.Interfaces;
using Comet.Model.AuditSectionQuestionAttachment;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces;

public interface IAuditSectionQuestionAttachmentRestService : IAttachmentsRestService<AuditSectionQuestionAttachmentModel>, ITransientService
{
   Task<Stream> DownloadFile(Guid id);

   Task<List<AuditSectionQuestionAttachmentModel>> GetAllAsync();

   Task<List<AuditSectionQuestionAttachmentModel>> GetByAuditQuestion(Guid id);

   Task<AuditSectionQuestionAttachmentModel> GetByIdAsync(Guid id);
}
