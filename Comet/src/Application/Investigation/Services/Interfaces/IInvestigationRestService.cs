/*
 * Declares the async REST contract for investigations. It covers listing, paging and field
 * look-ups, archive and restore, create and update, and file upload. It also covers report
 * generation as byte arrays, closing, user assignment, document download, creation from audit
 * findings, audit log reads, deletion, dashboard report data, incident types and single-field
 * autosave. Every member returns a Task, and most return investigation models or table rows.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Text.Json;
using System.Threading.Tasks;
using Comet.Common.Constants;
using Comet.Common.Enums;
using Comet.Common.Extensions;
using Comet.Model.AuditLog;
using Comet.Model.Investigation;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationEventData;
using Comet.Model.Models.Attachment;
using Comet.Model.Models.AutoSaveTextField;
using Comet.Model.Models.Investigation;
using Comet.Model.Models.Paging;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System.ComponentModel.DataAnnotations;

namespace Comet.Application.Investigation.Services.Interfaces
{
    public interface IInvestigationRestService : ITransientService
    {
        Task<List<InvestigationModel>> GetAllAsync();

        Task<List<InvestigationModel>> GetAllClosedAsync();

        /// <summary>
        /// The includeDeletedInvestigations flag is passed on every call, while the unassigned
        /// variants below take no such flag.
        /// </summary>
        Task<PagedModel<InvestigationTableRowModel>> GetPagedInvestigations(PagedRequestModel request,
            bool includeDeletedInvestigations);

        Task<List<InvestigationTableRowModel>> GetInvestigationFieldListAsync(FieldRequestModel request,
            bool includeDeletedInvestigations);

        Task<PagedModel<InvestigationTableRowModel>> GetPagedUnassignedInvestigations(PagedRequestModel request);

        Task<List<InvestigationTableRowModel>> GetUnassignedInvestigationFieldListAsync(FieldRequestModel request);

        public Task<List<InvestigationModel>> GetOpenInvestigations();

        public Task<List<InvestigationTableRowModel>> GetArchivedInvestigations();

        public Task<InvestigationModel> ArchiveInvestigation(Guid id);

        public Task<InvestigationModel> RestoreInvestigation(Guid id);

        public Task<InvestigationModel> GetByIdAsync(Guid id);

        /// <summary>
        /// includeDraft has no default, so every caller must choose it.
        /// </summary>
        public Task<InvestigationUpdateModel> GetUpdateModelByIdAsync(Guid id, bool includeDraft);

        public Task<InvestigationModel> PostAsync(InvestigationUpdateModel model);

        public Task<InvestigationModel> PostCometLiteAsync(InvestigationCometLiteUpdateModel model);

        /// <summary>
        /// The two PutAsync overloads differ only in body type, InvestigationModel or
        /// InvestigationUpdateModel, and the compiler picks one from the argument's static type.
        /// </summary>
        public Task<InvestigationModel> PutAsync(Guid id, InvestigationModel model);

        public Task<InvestigationModel> PutAsync(Guid id, InvestigationUpdateModel model);

        public Task<InvestigationModel> UploadFile(Guid id, MultipartFormDataContent content);

        /// <summary>
        /// Reports come back as raw bytes. draft is a required flag here and on
        /// GenerateCometLiteReport, while GenerateSummaryReport takes none.
        /// </summary>
        public Task<byte[]> GenerateReport(Guid investigationId, bool draft);

        public Task<byte[]> GenerateSummaryReport(Guid investigationId);

        public Task<byte[]> GenerateCometLiteReport(Guid investigationId, bool draft);

        public Task<InvestigationModel> CloseInvestigation(Guid id, InvestigationUpdateModel model);

        Task<InvestigationModel> AssignUser(Guid investigationId, Guid userId);
        
        Task<string> GetDocumentType(Guid id);
        
        Task<byte[]> DownloadDocument(Guid id);

        /// <summary>
        /// Takes one audit id and a list of finding ids, and returns a single investigation model
        /// for them.
        /// </summary>
        Task<InvestigationModel> FromFindingPostAsync(Guid auditId, List<Guid> findings);

        Task<List<InvestigationModel>> GetByAuditId(Guid auditId);

        Task<List<AuditLogModel>> GetAuditLogByInvestigationId(Guid investigationId);
        
        Task DeleteInvestigation(Guid id);
        Task<List<DashboardCategoryModel>> GetReport();

        /// <summary>
        /// IInvestigationUiService declares a matching method with the same isFromAudit parameter.
        /// </summary>
        Task<List<IncidentTypeConstant.IncidentType>> GetIncidentTypesForUserAsync(bool isFromAudit);

        /// <summary>
        /// Returns a bool rather than a model, so callers get only a yes or no result for the field
        /// update.
        /// </summary>
        Task<bool> UpdateInvestigationByFieldAsync(Guid id, AutoSaveFieldModel model);
    }
}
