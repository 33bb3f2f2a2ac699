/*
 * Declares investigation change calls: create, read, update and delete, reads by investigation,
 * and the essential changes of one investigation. A separate update model changes only the
 * description.
 */
using Comet.Model.InvestigationChange;
using Comet.Model.Models.InvestigationChange;

namespace Comet.RestServices.Interfaces
{
    public interface IInvestigationChangeRestService
    {
        Task DeleteAsync(Guid id);
        Task<List<InvestigationChangeModel>> GetAllByInvestigationIdAsync(Guid id);
        Task<InvestigationChangeModel> GetByIdAsync(Guid id);
        Task<List<InvestigationChangeModel>> GetEssentialChanges(Guid investigationId);
        Task<InvestigationChangeModel> PostAsync(InvestigationChangeUpdateModel model);
        Task<InvestigationChangeModel> PutAsync(Guid id, InvestigationChangeModel model);
        Task<InvestigationChangeModel> UpdateDescription(InvestigationChangeDescriptionUpdateModel model);
        /// <summary>
        /// Takes a nullable id and answers with a bool.
        /// </summary>
        Task<bool> IsInvestigationChangeAssigned(Guid? investigationChangeId);
    }
}
