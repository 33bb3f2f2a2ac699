using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common.Constants;
using Comet.Model.Investigation;
using Comet.Model.Models.AutoSaveTextField;
using Comet.Reliability.Services.Interfaces;
using Comet.Resources.Common;
using Comet.Resources.InvestigateModule.Investigation.Investigation;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.Investigation.Services
{
    using Investigation = Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation;
    using Common = Comet.Resources.Common.Common;
    /// <summary>
    /// Provides UI services for investigation management operations
    /// </summary>
    public class InvestigationUiService : IInvestigationUiService, IUiService
    {
        private readonly IInvestigationRestService investigationRestService;
        private readonly IReliabilityUiService reliabilityUiService;
        private readonly IToastUiService toastUiService;

        /// <summary>
        /// Initializes a new instance of the InvestigationUiService
        /// </summary>
        /// <param name="investigationRestService">Service for investigation REST operations</param>
        /// <param name="reliabilityUiService">Service for reliability operations</param>
        /// <param name="toastUiService">Service for displaying toast notifications</param>
        public InvestigationUiService(
            IInvestigationRestService investigationRestService,
            IReliabilityUiService reliabilityUiService,
            IToastUiService toastUiService)
        {
            this.investigationRestService = investigationRestService;
            this.reliabilityUiService = reliabilityUiService;
            this.toastUiService = toastUiService;
        }

        /// <summary>
        /// Creates a new investigation and initializes default items if needed
        /// </summary>
        /// <param name="investigationUpdateModel">Model containing investigation data</param>
        /// <param name="consequenceName">Optional consequence name</param>
        /// <returns>Created investigation</returns>
        public async Task<InvestigationModel> CreateInvestigationAsync(InvestigationUpdateModel investigationUpdateModel, string consequenceName = null)
        {
            var newInvestigation = await investigationRestService.PostAsync(investigationUpdateModel);

            // A null result from the POST is passed straight back with no toast and no template
            // step; callers must check for null.
            if (newInvestigation == null) return newInvestigation;
            
            toastUiService.ShowSuccess(
                Investigation.Success,
                Investigation.YourNewInvestigationWasCreated);

            // Only the "CRT" type gets default items; every other type returns here right after
            // the creation toast.
            if (investigationUpdateModel.SIDType != "CRT") return newInvestigation;
            
            // This info toast appears before the template call, so the user sees it even if
            // default item creation later fails.
            toastUiService.ShowInfo(
                Investigation.Attention,
                Investigation.ApplyingDefaultTemplate);

            // A false result still returns the created investigation: the investigation exists,
            // and only the template step failed, which the error toast reports.
            if (await reliabilityUiService.CreateDefaultItemsForNewInvestigationAsync(newInvestigation, consequenceName))
            {
                toastUiService.ShowSuccess(
                    Investigation.Success,
                    Investigation.YourNewSIDChartInvestigationCreated);
            }
            else
            {
                toastUiService.ShowError(
                    Common.Warning,
                    Investigation.YourNewSIDChartInvestigationCreatedError);
            }

            return newInvestigation;
        }

        /// <summary>
        /// Soft-deletes an investigation by marking it as deleted
        /// </summary>
        /// <param name="investigationId">Investigation ID</param>
        public async Task<InvestigationModel?> DeleteInvestigationAsync(Guid investigationId)
        {
            // Delete and restore both fetch the non-draft update model and toggle IsDeleted, so
            // they are the same full PUT apart from that one flag. Any other field changed on the
            // server between the fetch and the PUT is sent back as fetched.
            var investigationUpdateModel = await GetUpdateModelAsync(investigationId, false);

            // If no update model comes back, nothing is sent and null is returned, so callers
            // cannot tell "not found" from a failed update that returned null.
            if (investigationUpdateModel != null)
            {
                investigationUpdateModel.IsDeleted = true;
                return await UpdateInvestigationAsync(investigationUpdateModel);
            }

            return null;
        }

        /// <summary>
        /// Restores a previously deleted investigation
        /// </summary>
        /// <param name="investigationId">Investigation ID</param>
        public async Task<InvestigationModel?> RestoreInvestigationAsync(Guid investigationId)
        {
            var investigationUpdateModel = await GetUpdateModelAsync(investigationId, false);

            if (investigationUpdateModel != null)
            {
                investigationUpdateModel.IsDeleted = false;
                return await UpdateInvestigationAsync(investigationUpdateModel);
            }

            return null;
        }

        /// <summary>
        /// Generates COMET Lite PDF report for an investigation
        /// </summary>
        /// <param name="investigationId">Investigation ID</param>
        /// <param name="draft">Whether to generate a draft report</param>
        /// <returns>PDF bytes</returns>
        public async Task<byte[]> GenerateCometLiteReportAsync(Guid investigationId, bool draft)
        {
            // Both report generators pass the draft flag straight through, while the summary
            // report takes none.
            return await investigationRestService.GenerateCometLiteReport(investigationId, draft);
        }

        /// <summary>
        /// Generates regular report PDF for an investigation
        /// </summary>
        /// <param name="investigationId">Investigation ID</param>
        /// <param name="draft">Whether to generate a draft report</param>
        /// <returns>PDF bytes</returns>
        public async Task<byte[]> GenerateReportAsync(Guid investigationId, bool draft)
        {
            return await investigationRestService.GenerateReport(investigationId, draft);
        }

        /// <summary>
        /// Generates executive summary report PDF for an investigation
        /// </summary>
        /// <param name="investigationId">Investigation ID</param>
        /// <returns>PDF bytes</returns>
        public async Task<byte[]> GenerateSummaryReportAsync(Guid investigationId)
        {
            return await investigationRestService.GenerateSummaryReport(investigationId);
        }

        /// <summary>
        /// Gets an investigation by its ID
        /// </summary>
        /// <param name="investigationId">Investigation ID</param>
        /// <returns>Investigation model</returns>
        public Task<InvestigationModel> GetByIdAsync(Guid investigationId)
        {
            return investigationRestService.GetByIdAsync(investigationId);
        }

        /// <summary>
        /// Gets update model for an investigation by ID
        /// </summary>
        /// <param name="investigationId">Investigation ID</param>
        /// <param name="draft">Whether to get a draft version</param>
        /// <returns>Investigation update model</returns>
        public Task<InvestigationUpdateModel> GetUpdateModelAsync(Guid investigationId, bool draft)
        {
            return investigationRestService.GetUpdateModelByIdAsync(investigationId, draft);
        }

        /// <summary>
        /// Updates an investigation from an investigation model
        /// </summary>
        /// <param name="investigation">Investigation model to update</param>
        /// <returns>Updated investigation</returns>
        public async Task<InvestigationModel> UpdateInvestigationAsync(InvestigationModel investigation)
        {
            // The id in the route is taken from the model itself, so the model must carry the
            // correct InvestigationId.
            return await investigationRestService.PutAsync(investigation.InvestigationId, investigation);
        }

        /// <summary>
        /// Updates an investigation from an update model
        /// </summary>
        /// <param name="investigationUpdateModel">Update model</param>
        /// <returns>Updated investigation</returns>
        public async Task<InvestigationModel> UpdateInvestigationAsync(InvestigationUpdateModel investigationUpdateModel)
        {
            return await investigationRestService.PutAsync(investigationUpdateModel.InvestigationId, investigationUpdateModel);
        }

        /// <summary>
        /// Uploads a file for an investigation
        /// </summary>
        /// <param name="investigationId">Investigation ID</param>
        /// <param name="content">Multipart form data with file content</param>
        public async Task UploadFileAsync(Guid investigationId, System.Net.Http.MultipartFormDataContent content)
        {
            await investigationRestService.UploadFile(investigationId, content);
        }

        /// <summary>
        /// Gets incident types available to the current user
        /// </summary>
        /// <param name="isFromAudit">Whether request is from audit context</param>
        /// <returns>List of incident types</returns>
        public async Task<List<IncidentTypeConstant.IncidentType>> GetIncidentTypesforUserAsync(bool isFromAudit)
        {
            return await investigationRestService.GetIncidentTypesForUserAsync(isFromAudit);
        }

        /// <summary>
        /// Downloads a document by its attachment ID
        /// </summary>
        /// <param name="attachmentId">Attachment ID</param>
        /// <returns>Document bytes</returns>
        public async Task<byte[]> DownloadDocument(Guid attachmentId)
        {
            return await investigationRestService.DownloadDocument(attachmentId);
        }

        /// <summary>
        /// Gets the document type of an attachment
        /// </summary>
        /// <param name="attachmentId">Attachment ID</param>
        /// <returns>Document type string</returns>
        public async Task<string?> GetDocumentType(Guid attachmentId)
        {
            return await investigationRestService.GetDocumentType(attachmentId);
        }

        /// <summary>
        /// Updates a specific field of an investigation
        /// </summary>
        /// <param name="investigationId">Investigation ID</param>
        /// <param name="model">Field update model</param>
        /// <returns>True if successful</returns>
        public async Task<bool> UpdateInvestigationByFieldAsync(Guid investigationId, AutoSaveFieldModel model)
        {
            // The boolean comes from the REST layer unchanged; no toast is shown either way.
            return await investigationRestService.UpdateInvestigationByFieldAsync(investigationId, model);
        }
    }
}
