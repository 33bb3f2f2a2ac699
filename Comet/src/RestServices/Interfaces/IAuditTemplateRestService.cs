/*
 * Declares audit template calls. Delete, clone and archive toggling each return a template list
 * rather than a single template. Checking whether a name exists and whether a template is in use
 * are separate calls, and archived and unarchived templates are listed by different calls.
 */
using Comet.Model.AuditTemplate;
using Comet.Model.Models.AuditTemplate;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces;

public interface IAuditTemplateRestService : ITransientService
{
   Task<AuditTemplateModel> GetByIdAsync(Guid id);

   Task<AuditTemplateModel> PostAsync(AuditTemplateModel model);

   Task<AuditTemplateModel> PutAsync(Guid id, AuditTemplateModel model);

   Task<List<AuditTemplateModel>> DeleteAsync(Guid id);

   Task<bool> CheckTemplateExistsAsync(string name);

   Task<List<AuditTemplateModel>>  CloneTemplate(CloneTemplateModel cloneTemplateModel);

   Task<CheckTemplateInUseModel> CheckTemplateInUseAsync(Guid auditTemplateId);

   Task<List<AuditTemplateModel>>  ToggleTemplateArchived(Guid templateId);

   Task<List<AuditTemplateModel>>  GetArchivedAuditTemplates();

   Task<List<AuditTemplateModel>>  GetAuditTemplates();

   Task<List<AuditTemplateModel>> GetTemplatesWithQuestions();
}
