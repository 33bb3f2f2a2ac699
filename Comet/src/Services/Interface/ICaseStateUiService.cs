using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.Models.Case;
using Comet.Model.Models.CaseCategoryClassification;
using Comet.Model.Models.Document;
using Comet.Model.Models.QuestionSet;
using Comet.Model.Models.AutoSaveTextField;
using Comet.Model.RamAdminAuditLog;
using Comet.Model.RiskMatrixScoreLocation;
using Comet.Model.RiskMatrix;
using Comet.Model.Tag;
using Comet.Shared.Abstractions;
using Json.Patch;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Interface of Case State Ui Service
    /// </summary>
    public interface ICaseStateUiService : IUiService
    {
        /// <summary>
        /// Gets Current Case
        /// </summary>
        IObservable<CaseModel> CurrentCase { get; }
        /// <summary>
        /// Gets Current the Sum of Hours WorkedCase
        /// </summary>
        IObservable<AdditionalDetailsCaseSnapshotModel> CurrentCaseAdditionalDetailsSnapshot { get; }
        /// <summary>
        /// Gets Current Case Category Classifications
        /// </summary>
        IObservable<List<CaseCategoryClassificationModel>> CurrentCaseCategoryClassifications { get; }
        /// <summary>
        /// Case Ui Service Initialize
        /// </summary>
        /// <param name="caseId"></param>
        /// <returns></returns>
        Task InitAsync(Guid caseId);
        /// <summary>
        /// Creates Case
        /// </summary>
        /// <param name="caseModel"></param>
        /// <returns></returns>
        Task<CaseModel> CreateCaseAsync(CreateCaseModel caseModel);
        /// <summary>
        /// Loads Current Case
        /// </summary>
        /// <param name="caseId"></param>
        /// <returns></returns>
        Task LoadCurrentCase(Guid caseId);
        /// <summary>
        /// Updates Case
        /// </summary>
        /// <param name="caseModel"></param>
        /// <param name="additionalDetailsPatch"></param>
        /// <returns></returns>
        Task<CaseModel> UpdateCaseAsync(CaseModel caseModel, JsonPatch additionalDetailsPatch = null);

        /// <summary>
        /// Updates Case Risk-Rating
        /// </summary>
        /// <param name="caseId"></param>
        /// <param name="score"></param>
        /// <returns></returns>
        Task<CaseModel> UpdateCaseRiskRating(Guid caseId, RiskMatrixScoreLocationModel score);

        /// <summary>
        /// Check Case Requirements
        /// </summary>
        /// <param name="caseModel"></param>
        /// <param name="isApproval"></param>
        /// <param name="showModal"></param>
        /// <returns></returns>
        Task<List<string>> CheckRequirements(CaseModel caseModel, bool isApproval = true, bool showModal = true);
        /// <summary>
        /// Re-opens Case 
        /// </summary>
        /// <param name="caseModel"></param>
        /// <returns></returns>
        Task ReopenCase(CaseModel caseModel);
        /// <summary>
        /// Close Case
        /// </summary>
        /// <param name="caseModel"></param>
        /// <returns></returns>
        Task CloseCase(CaseModel caseModel);
        /// <summary>
        /// Delete Case
        /// </summary>
        /// <param name="caseId"></param>
        /// <returns></returns>
        Task ToggleDeleteCase(Guid caseId);
        /// <summary>
        /// Validates Risk Matrix
        /// </summary>
        /// <returns></returns>
        Task<bool> ValidateRiskMatrix();
        /// <summary>
        /// Loads Case Category Classifications
        /// </summary>
        /// <param name="caseId"></param>
        /// <returns></returns>
        Task LoadCaseCategoryClassifications(Guid caseId);
        /// <summary>
        /// Updates Case Category Classification
        /// </summary>
        /// <param name="caseId"></param>
        /// <param name="classificationModel"></param>
        /// <returns></returns>
        Task UpdateCaseCategoryClassification(Guid caseId, CaseCategoryClassificationModel classificationModel);
        /// <summary>
        /// Clears Risk Category Potential
        /// </summary>
        /// <param name="caseId"></param>
        /// <param name="classificationModel"></param>
        /// <returns></returns>
        Task ClearCaseCategoryPotentialRisk(Guid caseId, CaseCategoryClassificationModel classificationModel);
        /// <summary>
        /// Loads Case Report By Id
        /// </summary>
        /// <param name="caseId"></param>
        /// <returns></returns>
        Task<byte[]> LoadCaseReportById(Guid caseId);
        /// <summary>
        /// Gets the lastest RAM audit log
        /// </summary>
        /// <returns></returns>
        Task<RamAdminAuditLogModel> GetLatestRamAuditLog();
        /// <summary>
        /// Get cases snapshot time created
        /// </summary>
        /// <returns></returns>
        DateTimeOffset GetSnapshotCreated();
        /// <summary>
        /// Gets the current case's risk matrix snapshot
        /// </summary>
        /// <returns></returns>
        Task<RiskMatrixCaseSnapshotModel> GetRiskMatrixUpdateSnapshot();
        /// <summary>
        /// Updates risk matrix snapshot for current loaded case
        /// </summary>
        /// <returns></returns>
        Task<bool> UpdateCaseRiskMatrixSnapshot();
        /// <summary>
        /// Gets the current risk matrix
        /// </summary>
        /// <returns></returns>
        Task<RiskMatrixModel> GetRiskMatrix();
        /// <summary>
        /// Gets the lastest case info
        /// </summary>
        /// <returns></returns>
        Task<CaseModel> GetCurrentCase();

        /// <summary>
        /// Update case one field
        /// </summary>
        /// <param name="caseId">case id</param>
        /// <param name="model">field info</param>
        Task<bool> UpdateCaseByFieldAsync(Guid caseId, AutoSaveFieldModel model);
    }
}
