/*
 * Declares investigation comment calls. Create uses its own model, while the read by id and update
 * both use the update model. GetAllAsync returns IEnumerable, but the read by investigation
 * returns a List.
 */
using Comet.Model.InvestigationComment;

namespace Comet.RestServices.Interfaces
{
    public interface IInvestigationCommentRestService
    {
        Task<IEnumerable<InvestigationCommentModel>> GetAllAsync();
        Task<List<InvestigationCommentModel>> GetAllByInvestigationAsync(Guid investigationId);
        Task<InvestigationCommentUpdateModel> GetByIdAsync(Guid id);
        Task<InvestigationCommentModel> PostAsync(InvestigationCommentCreateModel model);
        Task<InvestigationCommentUpdateModel> PutAsync(Guid id, InvestigationCommentUpdateModel model);
    }
}
