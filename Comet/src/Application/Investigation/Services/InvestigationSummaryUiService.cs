#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.Investigation;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.Models.Setting;
using Comet.Resources.InvestigateModule.Investigation.Summary;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.Investigation.Services
{
    using Summary = Comet.Resources.InvestigateModule.Investigation.Summary.Summary;
    /// <summary>
    /// Provides UI services for summary-related investigation operations
    /// </summary>
    public class InvestigationSummaryUiService : IInvestigationSummaryUiService, IUiService
    {
        private readonly IInvestigationStateUiService investigationStateUiService;
        private readonly IInvestigationUiService investigationUiService;
        private readonly ICometModalUiService cometModalUiService;
        private readonly IToastUiService toastUiService;

        private readonly string cometLiteSummaryString;
        private readonly string cometSummaryString;

        public InvestigationSummaryUiService(
            IInvestigationStateUiService investigationStateUiService,
            IInvestigationUiService investigationUiService,
            ICometModalUiService cometModalUiService,
            IToastUiService toastUiService)
        {
            this.investigationStateUiService = investigationStateUiService;
            this.investigationUiService = investigationUiService;
            this.cometModalUiService = cometModalUiService;
            this.toastUiService = toastUiService;

            // These two summary strings are stored here but not read anywhere in this class.
            cometLiteSummaryString = Summary.IncidentFindings;
            cometSummaryString = Summary.AnExecutiveSummary;
        }

        /// <summary>
        /// Saves the current investigation and shows success notification
        /// </summary>
        /// <param name="investigation">Investigation to save</param>
        public async Task SaveInvestigation(InvestigationModel investigation)
        {
            await UpdateAndRefreshInvestigation(investigation);
            
            toastUiService.ShowToast(
              Summary.InvestigationSaved,
              Summary.InvestigationSavedText);
        }

        /// <summary>
        /// Closes an investigation if all validation checks pass
        /// </summary>
        /// <param name="investigation">Investigation to close</param>
        /// <param name="cometFactors">Associated COMET factors</param>
        /// <param name="settings">System settings</param>
        public async Task CloseInvestigation(
            InvestigationModel investigation,
            List<InvestigationCometFactorNavModel> cometFactors,
            SettingCollection settings)
        {
            // Get any validation errors before allowing closure
            List<string> checklist = investigationStateUiService.GetChecklist(
                investigation,
                cometFactors.ToList<InvestigationCometFactorModel>(),
                settings);

            // An empty checklist is the only condition for closing; any entry at all, however
            // minor, blocks closure and shows the list instead.
            if (!checklist.Any())
            {
                // No validation errors, proceed with closing
                UpdateInvestigationStatus(ref investigation, "CLS");
                // Closing runs the same save path as a manual save, so the backend update, the
                // state refresh and the "saved" toast all follow the status change.
                await SaveInvestigation(investigation);
            }
            else
            {
                // Show validation error list
                await investigationStateUiService.ShowSnaggingList(checklist, investigation.Format);
            }
        }

        /// <summary>
        /// Reopens a previously closed investigation
        /// </summary>
        /// <param name="investigation">Investigation to reopen</param>
        public async Task ReOpenInvestigation(InvestigationModel investigation)
        {
            // Reopening sets "ACT" with no checklist, and unlike SaveInvestigation it shows no
            // toast.
            UpdateInvestigationStatus(ref investigation, "ACT");
            await UpdateAndRefreshInvestigation(investigation);
        }

        /// <summary>
        /// Updates investigation and validates if it's ready for closing
        /// </summary>
        /// <param name="investigation">Investigation to save</param>
        /// <param name="cometFactors">Associated COMET factors</param>
        /// <param name="settings">System settings</param>
        /// <param name="draftReport">Whether this is a draft report</param>
        /// <returns>True if investigation can be closed, false if there are validation errors</returns>
        public async Task<bool> SaveAndValidate(
            InvestigationModel investigation,
            List<InvestigationCometFactorNavModel> cometFactors,
            SettingCollection settings,
            bool draftReport)
        {
            // Saving always happens first, so the "saved" toast appears even when the checklist
            // then reports errors.
            await SaveInvestigation(investigation);
            
            // Draft reports skip the checklist entirely, so they can be produced from an
            // investigation that would fail validation.
            if (draftReport)
            {
                return true;
            }

            var checklist = investigationStateUiService.GetChecklist(
                investigation,
                cometFactors.ToList<InvestigationCometFactorModel>(),
                settings);

            // Unlike CloseInvestigation, the save has already happened by this point, so
            // validation failures never undo it; false only means "not ready to close".
            if (!checklist.Any()) return true;
            
            await investigationStateUiService.ShowSnaggingList(checklist, investigation.Format);
            return false;
            
        }

        /// <summary>
        /// Uploads terms of reference file for an investigation
        /// </summary>
        /// <param name="investigationId">ID of the investigation</param>
        /// <param name="content">Multipart form data with the file content</param>
        public Task UploadTermsOfReference(Guid investigationId, System.Net.Http.MultipartFormDataContent content)
        {
            return investigationUiService.UploadFileAsync(investigationId, content);
        }

        /// <summary>
        /// Updates the status of an investigation
        /// </summary>
        /// <param name="investigation">Investigation to update</param>
        /// <param name="newStatus">New status code</param>
        private void UpdateInvestigationStatus(ref InvestigationModel investigation, string newStatus)
        {
            investigation.Status = newStatus;
        }

        /// <summary>
        /// Updates investigation in the backend and refreshes local state
        /// </summary>
        /// <param name="investigation">Investigation to update</param>
        private async Task UpdateAndRefreshInvestigation(InvestigationModel investigation)
        {
            await investigationUiService.UpdateInvestigationAsync(investigation);
            // The refresh runs only after the update completes, so local state reloads what the
            // backend now holds rather than the pre-save copy.
            await investigationStateUiService.RefreshInvestigationAsync();
        }
    }
} 
