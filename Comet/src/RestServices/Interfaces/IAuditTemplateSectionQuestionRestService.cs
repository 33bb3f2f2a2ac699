/*
 * Declares template question CRUD, using the same model for create, read and update.
 * PostOrderAsync takes a whole list of questions in a single call.
 */
using Comet.Model.AuditTemplateSectionQuestion;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces;

public interface IAuditTemplateSectionQuestionRestService : ITransientService
{
   Task<List<AuditTemplateSectionQuestionModel>> GetAllAsync();

   Task<AuditTemplateSectionQuestionModel> GetByIdAsync(Guid id);

   Task<AuditTemplateSectionQuestionModel> PostAsync(AuditTemplateSectionQuestionModel model);

   Task PostOrderAsync(List<AuditTemplateSectionQuestionModel> SectionQuestions);


   Task<AuditTemplateSectionQuestionModel> PutAsync(Guid id, AuditTemplateSectionQuestionModel model);

   Task DeleteAsync(Guid id);
}
