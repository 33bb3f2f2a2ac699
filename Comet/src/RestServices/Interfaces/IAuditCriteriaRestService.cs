/*
 * Declares audit criteria calls. Get by id and update use the update model, while list and create
 * return the display model. Two more calls link lists of criteria ids to an audit.
 */
using Comet.Model.AuditCriteria;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces;

public interface IAuditCriteriaRestService : ITransientService
{
   Task<List<AuditCriteriaModel>> GetAllAsync();

   Task<AuditCriteriaUpdateModel> GetByIdAsync(Guid id);

   Task<AuditCriteriaModel> PostAsync(AuditCriteriaUpdateModel model);

   Task<AuditCriteriaUpdateModel> PutAsync(Guid id, AuditCriteriaUpdateModel model);

   Task DeleteAsync(Guid id);

   Task<List<AuditCriteriaModel>> GetAuditCriteriaByAuditIdAsync(Guid auditId);

   Task CreateSelectedAuditCriteriaAsync(Guid auditId, List<Guid> selectedAuditCriteriaIds);

   /// <summary>
   /// Takes the audit's new list of criteria ids, where the create call takes the first selection.
   /// </summary>
   Task UpdateSelectedAuditCriteriaAsync(Guid auditId, List<Guid> newAuditCriteriaIds);
}
