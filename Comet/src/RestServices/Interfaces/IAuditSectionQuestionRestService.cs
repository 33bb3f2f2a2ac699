/*
 * Declares audit question calls. Create takes its own create model, PostOrderAsync sends a whole
 * list of questions, and ValidateQuestionCompletion returns a boolean for one question id.
 */
using Comet.Model.AuditSectionQuestion;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces;

public interface IAuditSectionQuestionRestService : ITransientService
{
   Task<List<AuditSectionQuestionModel>> GetAllAsync();

   Task<AuditSectionQuestionModel> GetByIdAsync(Guid id);

   Task<List<AuditSectionQuestionModel>> GetQuestionsBySectionId(Guid sectionId);

   Task<AuditSectionQuestionModel> PostAsync(AuditSectionQuestionCreateModel model);

   Task PostOrderAsync(List<AuditSectionQuestionModel> SectionQuestions);

   Task<AuditSectionQuestionModel> PutAsync(Guid id, AuditSectionQuestionModel model);

   Task DeleteAsync(Guid id);

   Task<bool> ValidateQuestionCompletion(Guid id);
}
