/*
 * Declares document calls for template questions: CRUD, a document count per template question,
 * and three download calls. DownloadDocument returns no content, while DownloadFile returns a
 * stream and DownloadFileByte returns a byte array. A document gets content by uploading multipart
 * content against an id or by being added as a link, and links are removed through DeleteLink.
 */
using Comet.Model.AuditTemplateSectionQuestionDocument;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces;

public interface IAuditTemplateSectionQuestionDocumentRestService : ITransientService
{
   Task DeleteAsync(Guid id);

   Task DownloadDocument(Guid id);

   Task<Stream> DownloadFile(Guid id);

   Task<byte[]> DownloadFileByte(Guid id);

   Task<List<AuditTemplateSectionQuestionDocumentModel>> GetAllAsync();

   Task<List<AuditTemplateSectionQuestionDocumentModel>> GetByTemplateQuestionIdAsync(Guid id);

   Task<int> GetDocumentCountByTemplateQuestionIdAsync(Guid id);

   Task<AuditTemplateSectionQuestionDocumentModel> GetByIdAsync(Guid id);

   Task<AuditTemplateSectionQuestionDocumentModel> PostAsync(AuditTemplateSectionQuestionDocumentModel model);

   Task<AuditTemplateSectionQuestionDocumentModel> PutAsync(Guid id, AuditTemplateSectionQuestionDocumentModel model);

   Task<AuditTemplateSectionQuestionDocumentModel> UploadFile(Guid id, MultipartFormDataContent content);

   Task<AuditTemplateSectionQuestionDocumentModel> AddLink(AuditTemplateSectionQuestionDocumentModel model);

   Task DeleteLink(Guid id);
}
