/*
 * Declares CRUD calls for audit finding types. List and create return the display model, while get
 * by id and update return the update model.
 */
using Comet.Model.AuditFindingType;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces;

public interface IAuditFindingTypeRestService : ITransientService
{
   Task<List<AuditFindingTypeModel>> GetAllAsync();

   Task<AuditFindingTypeUpdateModel> GetByIdAsync(Guid id);

   Task<AuditFindingTypeModel> PostAsync(AuditFindingTypeUpdateModel model);

   Task<AuditFindingTypeUpdateModel> PutAsync(Guid id, AuditFindingTypeUpdateModel model);

   Task DeleteAsync(Guid id);
}
