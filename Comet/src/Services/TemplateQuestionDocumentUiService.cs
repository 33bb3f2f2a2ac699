/*
 * Front-end layer over the template question document REST service: it loads, uploads, deletes and
 * downloads files attached to an audit template question, adds and removes links, and checks link
 * format locally. Every call except link validation awaits the REST service directly. Upload and
 * delete follow the change with a reload of that question's documents.
 */
using System.Net.Http;
using Comet.Model.AuditTemplateSectionQuestionDocument;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Services
{
    public class TemplateQuestionDocumentUiService : ITemplateQuestionDocumentUiService, IUiService
    {
        private readonly IAuditTemplateSectionQuestionDocumentRestService auditTemplateSectionQuestionDocumentRestService;

        public TemplateQuestionDocumentUiService(IAuditTemplateSectionQuestionDocumentRestService auditTemplateSectionQuestionDocumentRestService)
        {
            this.auditTemplateSectionQuestionDocumentRestService = auditTemplateSectionQuestionDocumentRestService;
        }

        public async Task<List<AuditTemplateSectionQuestionDocumentModel>> LoadQuestionDocumentsByTemplateQuestionId(Guid auditTemplateQuestionId)
        {
            return await this.auditTemplateSectionQuestionDocumentRestService.GetByTemplateQuestionIdAsync(auditTemplateQuestionId);
        }

        public async Task UploadFile(Guid auditTemplateQuestionId, MultipartFormDataContent content)
        {
            // A null upload result skips the follow-up reload, and a non-null one triggers it.
            var uploaded = await this.auditTemplateSectionQuestionDocumentRestService.UploadFile(auditTemplateQuestionId, content);
            if (uploaded != null)
                await this.LoadQuestionDocumentsByTemplateQuestionId(auditTemplateQuestionId);
        }

        /// <summary>
        /// Takes the id of the file to delete, plus the question id, which is used only for the
        /// reload that follows.
        /// </summary>
        public async Task DeleteFile(Guid auditReferenceFileId, Guid auditTemplateQuestionId)
        {
            await this.auditTemplateSectionQuestionDocumentRestService.DeleteAsync(auditReferenceFileId);
            await this.LoadQuestionDocumentsByTemplateQuestionId(auditTemplateQuestionId);
        }

        public async Task<byte[]?> DownloadFileByte(Guid fileId)
        {
            return await this.auditTemplateSectionQuestionDocumentRestService.DownloadFileByte(fileId);
        }

        public async Task AddLink(AuditTemplateSectionQuestionDocumentModel model)
        {
            await this.auditTemplateSectionQuestionDocumentRestService.AddLink(model);
        }

        public async Task DeleteLink(Guid id)
        {
            await this.auditTemplateSectionQuestionDocumentRestService.DeleteLink(id);
        }

        /// <summary>
        /// Accepts only well-formed absolute URIs, so a relative path such as docs/guide.pdf
        /// returns false. Nothing is sent to the server.
        /// </summary>
        public bool ValidateLink(string link)
        {
            return Uri.IsWellFormedUriString(link, UriKind.Absolute);
        }
    }
}
