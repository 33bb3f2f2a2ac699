/*
 * Opens the incident-management dialogs through one injected modal dialog service. Each method
 * builds a parameter bag keyed by plain strings, shows one dialog component with it, and awaits
 * that dialog's result, so the caller resumes only after the dialog closes. Two methods, the case
 * attachments and risk matrix update dialogs, hand the result back to the caller. The others await
 * the result and drop it. No state is kept between calls beyond the dialog service.
 */
using System;
using System.Threading.Tasks;
using Comet.Application.IncidentManagement.Admin.RiskMatrixCategory.RiskMatrixCateogoryModal;
using Comet.Application.IncidentManagement.Admin.RiskMatrixImpact.RiskMatrixImpactModal;
using Comet.Application.IncidentManagement.Admin.RiskMatrixLikelihood.RiskMatrixLikelihoodModal;
using Comet.Application.IncidentManagement.Admin.RiskMatrixSeverity.RiskMatrixSeverityModal;
using Comet.DialogSystem;
using Comet.DialogSystem.Services;
using Comet.Model.RiskMatrix;
using Comet.Model.RiskMatrixCategory;
using Comet.Model.RiskMatrixImpact;
using Comet.Model.RiskMatrixLikelihood;
using Comet.Model.RiskMatrixSeverity;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.AttachmentsModal;

namespace Comet.Services
{
    public class IncidentManagementModalUiService : IIncidentManagementModalUiService, IUiService
    {
        private readonly IModalDialogService modalDialogService;

        public IncidentManagementModalUiService(IModalDialogService modalDialogService)
        {
            this.modalDialogService = modalDialogService;
        }

        /// <summary>
        /// Creating a score reuses the edit dialog with Guid.Empty as the id, so the empty id is
        /// the only thing that sets a create apart from an edit.
        /// </summary>
        public async Task ShowCreateRAMScoreModal()
        {
            await ShowRAMScoreDialog(Guid.Empty);
        }

        public async Task ShowRAMScoreDialog(Guid riskMatrixScoreId)
        {
            var parameters = new ModalDialogParameters();
            // Keys are plain strings with no compile-time check against the dialog's parameter
            // names, so the key and the dialog have to be renamed together.
            parameters.Add("RAMScoreId", riskMatrixScoreId);
            await modalDialogService
                .Show<Application.IncidentManagement.RamScoreModal.RamScoreModal>(parameters)
                .DialogResult;
        }

        public async Task ShowSeverityDefinitionModal(
            RiskMatrixSeverityModel? severityModel = null)
        {
            var parameters = new ModalDialogParameters();
            // With no model the key is left out entirely rather than added as null, so the dialog
            // receives no severity value at all.
            if (severityModel is not null) parameters.Add("RiskMatrixSeverity", severityModel);
            await modalDialogService
                .Show<RiskMatrixSeverityModal>(parameters)
                .DialogResult;
        }

        public async Task ShowLikelihoodDefinitionModal(
            RiskMatrixLikelihoodModel? likelihoodModel = null)
        {
            var parameters = new ModalDialogParameters();
            // Same pattern as the severity dialog: the likelihood key is added only when a model
            // is given.
            if (likelihoodModel is not null) parameters.Add("RiskMatrixLikelihood", likelihoodModel);
            await modalDialogService
                .Show<RiskMatrixLikelihoodModal>(parameters)
                .DialogResult;
        }

        public async Task ShowImpactDefinitionModal(RiskMatrixImpactModel? impactModel = null)
        {
            var parameters = new ModalDialogParameters();
            // Same pattern again: the impact key is added only when a model is given.
            if (impactModel is not null) parameters.Add("RiskMatrixImpact", impactModel);
            await modalDialogService
                .Show<RiskMatrixImpactModal>(parameters)
                .DialogResult;
        }

        public async Task ShowCategoryDefinitionModal(
            RiskMatrixCategoryModel? categoryModel = null)
        {
            var parameters = new ModalDialogParameters();
            // Same pattern: the category key is added only when a model is given.
            if (categoryModel is not null) parameters.Add("RiskMatrixCategory", categoryModel);
            await modalDialogService
                .Show<RiskMatrixCategoryModal>(parameters)
                .DialogResult;
        }

        public async Task<ModalDialogResult> ShowCaseAttachmentsModal(
            Guid caseId,
            ICaseAttachmentsUiService caseAttachmentsUiService,
            bool readOnly)
        {
            var parameters = new ModalDialogParameters();
            // The attachments dialog is shared across parent types, and this id together with the
            // "Case" entity name tells it whose attachments to show.
            parameters.Add("ParentEntityId", caseId);
            parameters.Add("ParentEntity", "Case");
            // The caller's attachments service is passed through as a parameter, so the dialog
            // works with the service instance the caller chose.
            parameters.Add("UiService", caseAttachmentsUiService);
            parameters.Add("ReadOnly", readOnly);
            // Unlike most methods here, the dialog result is returned so the caller can react to
            // how the dialog was closed.
            return await modalDialogService
                .Show<AttachmentsModal>(parameters)
                .DialogResult;

        }

        public async Task ShowSendForInvestigationModal(
            Guid caseId,
            string? minimumRequiredAction)
        {
            var parameters = new ModalDialogParameters();
            parameters.Add("CaseId", caseId);
            // Added even when null, unlike the definition dialogs, so the key is always present
            // and may hold null.
            parameters.Add("MinimumRequiredAction", minimumRequiredAction);
            await modalDialogService
                .Show<Application.IncidentManagement.Workflow.Step4.SendForInvestigationModal.SendForInvestigationModal
                >(parameters)
                .DialogResult;
        }

        public async Task ShowCaseTeamModal(Guid caseId, bool readOnly)
        {
            var parameters = new ModalDialogParameters();
            parameters.Add("CaseId", caseId);
            parameters.Add("ReadOnly", readOnly);
            await modalDialogService
                .Show<Application.IncidentManagement.CaseTeamModal.CaseTeamModal>(parameters)
                .DialogResult;
        }

        public async Task<ModalDialogResult> ShowUpdateRiskMatrixModal(RiskMatrixCaseSnapshotModel? riskMatrixCaseSnapshot)
        {
            var parameters = new ModalDialogParameters();
            // The snapshot is added even when it is null, so the key always reaches the dialog.
            parameters.Add("RiskMatrixCaseSnapshot", riskMatrixCaseSnapshot);
            var result = await modalDialogService
                .Show<Application.IncidentManagement.RamUpdateDialog.RamUpdateModal>(parameters)
                .DialogResult;
            // The result is returned so the caller can act on how the update dialog was closed.
            return result;
        }
    }
}
