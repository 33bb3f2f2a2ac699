/*
 * Serves documents attached to an audit question finding as a transient REST service. It extends
 * the generic attachments REST service for that model and adds delete, download as a stream,
 * listing all, listing by finding Guid and fetch by Guid.
 */
using Comet.Assured.Services.Interfaces;
using Comet.Model.AuditSectionQuestionFindingDocument;
using Comet.Shared.Abstractions;
using Comet.Shared.Components.Uploader;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Services.Interfaces
{
    public interface IAuditSectionQuestionFindingDocumentRestService : IAttachmentsRestService<AuditSectionQuestionFindingDocumentModel>, ITransientService
    {
        Task DeleteAsync(Guid id);

        Task<System.IO.Stream> DownloadFile(Guid id);

        Task<List<AuditSectionQuestionFindingDocumentModel>> GetAllAsync();

        Task<List<AuditSectionQuestionFindingDocumentModel>> GetByAuditQuestionFinding(Guid id);

        Task<AuditSectionQuestionFindingDocumentModel> GetByIdAsync(Guid id);
    }
}
