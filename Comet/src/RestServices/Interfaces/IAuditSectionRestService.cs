using Comet.Model.AuditSection;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces;

/// <summary>
/// Interface representing the interactions to the Audit Section Table.
/// </summary>
public interface IAuditSectionRestService : ITransientService
{
   ///<inheritdoc cref="IAuditCriteriaRestService.GetAllAsync"/>
   Task<List<AuditSectionModel>> GetAllAsync();

   ///<inheritdoc cref="IAuditCriteriaRestService.GetByIdAsync"/>
   Task<AuditSectionUpdateModel> GetByIdAsync(Guid id);

   ///<inheritdoc cref="IAuditCriteriaRestService.GetAuditCriteriaByAuditIdAsync"/>
   Task<List<AuditSectionModel>> GetByAuditIdAsync(Guid auditId);

   ///<inheritdoc cref="IAuditCriteriaRestService.PostAsync"/>
   Task<AuditSectionModel> PostAsync(AuditSectionUpdateModel model);

   ///<inheritdoc cref="IAuditCriteriaRestService.PutAsync"/>
   Task<AuditSectionUpdateModel> PutAsync(Guid id, AuditSectionUpdateModel model);
}
