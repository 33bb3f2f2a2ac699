/*
 * Declares CRUD calls for audit functions. List and create return the display model, while get by
 * id and update use the update model.
 */
using Comet.Model.AuditFunction;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces;

public interface IAuditFunctionRestService : ITransientService
{
   Task<List<AuditFunctionModel>> GetAllAsync();

   Task<AuditFunctionUpdateModel> GetByIdAsync(Guid id);

   Task<AuditFunctionModel> PostAsync(AuditFunctionUpdateModel model);

   Task<AuditFunctionUpdateModel> PutAsync(Guid id, AuditFunctionUpdateModel model);

   Task DeleteAsync(Guid id);
}
