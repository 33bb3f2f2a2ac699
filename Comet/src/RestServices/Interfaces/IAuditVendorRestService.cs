/*
 * Declares audit vendor CRUD. List and create return the display model, while get by id and update
 * use the update model.
 */
using Comet.Model.AuditVendor;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces;

public interface IAuditVendorRestService : ITransientService
{
   Task<List<AuditVendorModel>> GetAllAsync();
   Task<AuditVendorUpdateModel> GetByIdAsync(Guid id);
   Task<AuditVendorModel> PostAsync(AuditVendorUpdateModel model);
   Task<AuditVendorUpdateModel> PutAsync(Guid id, AuditVendorUpdateModel model);
   Task DeleteAsync(Guid id);
}
