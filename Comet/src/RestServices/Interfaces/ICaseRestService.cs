using Comet.Model.AuditLog;
using Comet.Model.Models.AutoSaveTextField;
using Comet.Model.Models.Paging;
using Comet.Shared.Abstractions;
using Comet.Model.Models.Case;
using Comet.Model.RamAdminAuditLog;
using Comet.Model.RiskMatrix;
using Comet.Model.RiskMatrixScoreLocation;
using Comet.Model.Models.QuestionSet;

namespace Comet.RestServices.Interfaces;

/// <summary>
/// Performs all Case interactions.
/// </summary>
public interface ICaseRestService : ITransientService
{
   /// <summary>
   /// Gets the case by caseId.
   /// </summary>
   Task<CaseModel> GetCaseById(Guid caseId);

   /// <summary>
   /// Gets the cases used by the charts.
   /// </summary>
   Task<List<CaseModel>> GetCasesForCharts();

   /// <summary>
   /// Gets the report document for the case.
   /// </summary>
   Task<byte[]> GetCaseReportById(Guid caseId);

   /// <summary>
   /// Gets the risk matrix snapshot for this case.
   /// </summary>
   Task<RiskMatrixCaseSnapshotModel> GetRiskMatrixCaseSnapshot(Guid caseId);

   /// <summary>
   /// Returns a risk matrix snapshot that is not tied to a case.
   /// </summary>
   Task<RiskMatrixCaseSnapshotModel> GetRiskMatrixSnapshotModel();


   /// <summary>
   /// Gets the last RAM audit log created
   /// </summary>
   Task<RamAdminAuditLogModel> GetLatestRamAuditLog();

   /// <summary>
   /// Gets the snapshot of a case's additional details.
   /// </summary>
   Task <AdditionalDetailsCaseSnapshotModel> GetCaseAdditionalDetailsSnapshot(Guid id);

   /// <summary>
   /// Toggles the deleted state of the case.
   /// </summary>
   Task ToggleDeleteCase(Guid id);

   /// <summary>
   /// Creates a case.
   /// </summary>
   Task<CaseModel> CreateCase(CreateCaseModel caseModel);

   /// <summary>
   /// Archives a case.
   /// </summary>
   Task<CaseModel> ArchiveCase(Guid id);

   /// <summary>
   /// Returns one page of cases for the request.
   /// </summary>
   Task<PagedModel<CaseModel>> GetPagedCases(PagedRequestModel request);

   Task<List<CaseModel>> GetCaseFieldListAsync(FieldRequestModel request);

   Task<CaseModel> PutAsync(Guid caseId, CaseUpdateModel caseModel);

   /// <summary>
   /// Sets the case's risk rating from the chosen location in the score matrix.
   /// </summary>
   Task<CaseModel> UpdateCaseRiskRating(Guid caseId, RiskMatrixScoreLocationModel score);

   /// <summary>
   /// Stores the risk matrix snapshot against the case.
   /// </summary>
   Task<CaseModel> UpdateCaseRiskMatrixSnapshot(Guid caseId, RiskMatrixCaseSnapshotModel riskMatrix);

   /// <summary>
   /// Returns one page of the audit log of the case.
   /// </summary>
   Task<PagedModel<AuditLogModel>> GetCaseAuditLogByCaseId(PagedRequestModel request, Guid caseId);

   /// <summary>
   /// Saves a single field of the case and returns whether it succeeded.
   /// </summary>
   Task<bool> UpdateCaseByFieldAsync(Guid caseId, AutoSaveFieldModel model);
}
