/*
 * Declares UI-side investigation operations. They create, delete, restore, fetch and update
 * investigations, generate three kinds of report as byte arrays, upload files, download
 * attachments and read their document type. They also list incident types and save a single field.
 * Most methods have a counterpart in IInvestigationRestService with the same parameter shapes.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;
using Comet.Common.Constants;
using Comet.Model.Investigation;
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationEventData;
using Comet.Model.Models.Attachment;
using Comet.Model.Models.AutoSaveTextField;
using Comet.Shared.Abstractions;
using System.Net.Http;

namespace Comet.Application.Investigation.Services.Interfaces
{
    public interface IInvestigationUiService : IUiService
    {
        /// <summary>
        /// consequenceName is optional and defaults to null.
        /// </summary>
        public Task<InvestigationModel> CreateInvestigationAsync(InvestigationUpdateModel investigationUpdateModel,
            string consequenceName = null);

        /// <summary>
        /// Returns an InvestigationModel even for a delete, whereas the rest service's
        /// DeleteInvestigation returns none.
        /// </summary>
        public Task<InvestigationModel> DeleteInvestigationAsync(Guid investigationId);

        public Task<InvestigationModel> RestoreInvestigationAsync(Guid investigationId);

        public Task<byte[]> GenerateCometLiteReportAsync(Guid investigationId, bool draft);

        public Task<byte[]> GenerateReportAsync(Guid investigationId, bool draft);

        public Task<byte[]> GenerateSummaryReportAsync(Guid investigationId);

        public Task<InvestigationModel> GetByIdAsync(Guid investigationId);

        public Task<InvestigationUpdateModel> GetUpdateModelAsync(Guid investigationId, bool draft);

        public Task<InvestigationModel> UpdateInvestigationAsync(InvestigationModel investigation);

        public Task<InvestigationModel> UpdateInvestigationAsync(InvestigationUpdateModel investigationUpdateModel);

        /// <summary>
        /// Returns a bare Task, whereas the rest service's UploadFile returns an
        /// InvestigationModel.
        /// </summary>
        public Task UploadFileAsync(Guid investigationId, MultipartFormDataContent content);
      
        public Task<List<IncidentTypeConstant.IncidentType>> GetIncidentTypesforUserAsync(bool isFromAudit);
        
        Task <byte[]> DownloadDocument(Guid attachmentId);
        
        Task <string> GetDocumentType(Guid attachmentId);

        Task<bool> UpdateInvestigationByFieldAsync(Guid investigationId, AutoSaveFieldModel model);
    }
}
