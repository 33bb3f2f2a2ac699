/*
 * Declares audit question finding calls: CRUD on findings, plus a call that removes a finding from
 * an investigation and returns the updated finding. A separate call returns a finding details
 * model by id.
 */
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.Models.AuditSectionQuestionFinding;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces;

public interface IAuditSectionQuestionFindingRestService : ITransientService
{
   Task<List<AuditSectionQuestionFindingModel>> GetAllAsync();

   Task<AuditSectionQuestionFindingModel> GetByIdAsync(Guid id);

   Task<AuditSectionQuestionFindingModel> PostAsync(AuditSectionQuestionFindingModel model);

   Task<AuditSectionQuestionFindingModel> PutAsync(Guid id, AuditSectionQuestionFindingModel model);

   Task DeleteAsync(Guid id);

   Task<AuditSectionQuestionFindingModel> RemoveFindingFromInvestigation(Guid id);

   Task<FindingDetailsModel> GetFindingDetails(Guid id);
}
