/*
 * Declares the files and links attached to an audit template question: list them by question id,
 * upload multipart content, delete, download as bytes (which may be null), add and delete links,
 * and a synchronous check of a link string.
 */
using System.Net.Http;
using Comet.Model.AuditTemplateSectionQuestionDocument;

namespace Comet.Services.Interface
{
    public interface ITemplateQuestionDocumentUiService
    {
        Task<List<AuditTemplateSectionQuestionDocumentModel>> LoadQuestionDocumentsByTemplateQuestionId(Guid auditTemplateQuestionId);
        Task UploadFile(Guid auditTemplateQuestionId, MultipartFormDataContent content);
        Task DeleteFile(Guid auditReferenceFileId, Guid auditTemplateQuestionId);
        Task<byte[]?> DownloadFileByte(Guid fileId);
        Task AddLink(AuditTemplateSectionQuestionDocumentModel model);
        Task DeleteLink(Guid id);
        bool ValidateLink(string link);
    }
}
