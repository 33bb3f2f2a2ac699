using System;
using System.Threading.Tasks;
using Comet.DialogSystem;
using Comet.Model.RiskMatrix;
using Comet.Model.RiskMatrixCategory;
using Comet.Model.RiskMatrixImpact;
using Comet.Model.RiskMatrixLikelihood;
using Comet.Model.RiskMatrixSeverity;
using Comet.Shared.Abstractions;


namespace Comet.Services.Interface
{
    /// <summary>
    /// Interface of Incident Management Modal Ui Service
    /// </summary>
    public interface IIncidentManagementModalUiService : IUiService
    {
        /// <summary>
        /// CometFactor RAM CreateModal
        /// </summary>
        Task ShowCreateRAMScoreModal();

        /// <summary>
        /// CometFactor RAM ScoreModal
        /// </summary>
        /// <param name="riskMatrixScoreId">risk matrix id</param>
        /// <returns></returns>
        Task ShowRAMScoreDialog(Guid riskMatrixScoreId);

        /// <summary>
        /// CometFactor Severity Modal
        /// </summary>
        /// <param name="severityModel">severity model</param>
        /// <returns></returns>
        Task ShowSeverityDefinitionModal(RiskMatrixSeverityModel severityModel = null);

        /// <summary>
        /// CometFactor Likelihood Modal
        /// </summary>
        /// <param name="likelihoodModel">likelihood model</param>
        /// <returns></returns>
        Task ShowLikelihoodDefinitionModal(RiskMatrixLikelihoodModel likelihoodModel = null);

        /// <summary>
        /// CometFactor Impact Modal
        /// </summary>
        /// <param name="impactModel">impact model</param>
        /// <returns></returns>
        Task ShowImpactDefinitionModal(RiskMatrixImpactModel impactModel = null);

        /// <summary>
        /// CometFactor Category Modal
        /// </summary>
        /// <param name="categoryModel">category model</param>
        /// <returns></returns>
        Task ShowCategoryDefinitionModal(RiskMatrixCategoryModel categoryModel = null);

        /// <summary>
        /// Opens Case Attachments Modal
        /// </summary>
        /// <param name="caseId">case's id</param>
        /// <param name="caseAttachmentsUiService">attachment service</param>
        /// <param name="readOnly">for read only</param>
        /// <returns></returns>
        Task<ModalDialogResult> ShowCaseAttachmentsModal(Guid caseId, ICaseAttachmentsUiService caseAttachmentsUiService, bool readOnly);

        /// <summary>
        /// Opens Send for Investigation Modal
        /// </summary>
        /// <param name="caseId">case's id</param>
        Task ShowSendForInvestigationModal(Guid caseId, string minimumRequiredAction);

        /// <summary>
        /// Opens Case's Team Modal
        /// </summary>
        /// <param name="caseId">case's id</param>
        /// <param name="readOnly">for view only</param>
        Task ShowCaseTeamModal(Guid caseId, bool readOnly);

        /// <summary>
        /// Opens Update RiskMatrix Modal
        /// </summary>
        /// <param name="riskMatrixCaseSnapshot">risk matrix case snapshot</param>
        Task<ModalDialogResult> ShowUpdateRiskMatrixModal(RiskMatrixCaseSnapshotModel riskMatrixCaseSnapshot);
    }
}
