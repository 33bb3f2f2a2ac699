/*
 * Declares template section CRUD, using the same model throughout. PostOrderAsync sends a whole
 * list of sections in a single call.
 */
using Comet.Model.AuditTemplateSection;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces;

public interface IAuditTemplateSectionRestService : ITransientService
{
   Task<List<AuditTemplateSectionModel>> GetAllAsync();

   Task<AuditTemplateSectionModel> GetByIdAsync(Guid id);

   Task<AuditTemplateSectionModel> PostAsync(AuditTemplateSectionModel model);

   Task<AuditTemplateSectionModel> PutAsync(Guid id, AuditTemplateSectionModel model);

   Task PostOrderAsync(List<AuditTemplateSectionModel> sections);

   Task DeleteAsync(Guid id);
}
