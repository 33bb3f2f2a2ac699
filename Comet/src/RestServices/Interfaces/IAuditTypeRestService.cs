/*
 * Declares audit type CRUD plus two dashboard reads: one returns all types and one looks up a
 * single type by an assurance type id.
 */
using Comet.Model.AuditType;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces;

public interface IAuditTypeRestService : ITransientService
{
   Task<List<AuditTypeModel>> GetAllAsync();

   Task<AuditTypeModel> GetByIdAsync(Guid id);

   Task<AuditTypeModel> PostAsync(AuditTypeModel model);

   Task<AuditTypeModel> PutAsync(Guid id, AuditTypeModel model);

   Task DeleteAsync(Guid id);

   Task<List<AuditTypeModel>> GetAllForDashboard();

   Task<AuditTypeModel> GetForDashboard(Guid assuranceTypeId);
}
