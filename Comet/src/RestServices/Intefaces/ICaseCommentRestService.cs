/*
 * Declares case comment calls that list all comments, list the comments of one case by its id, and
 * create a comment from a create model.
 */
using Comet.Model.Models.CaseComment;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Intefaces;

public interface ICaseCommentRestService : ITransientService
{
   Task<IEnumerable<CaseCommentModel>> GetAllAsync();
   Task<CaseCommentModel> PostAsync(CaseCommentCreateModel model);
   Task<List<CaseCommentModel>> GetAllByCaseAsync(Guid caseId);
}
