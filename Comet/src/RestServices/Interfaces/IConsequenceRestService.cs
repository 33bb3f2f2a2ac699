/*
 * Declares consequence calls for list, single read, create, update and delete. The read by id
 * returns the update model, while create and update return ConsequenceModel.
 */
using Comet.Model.Consequence;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces
{
    public interface IConsequenceRestService : ITransientService
    {
        Task<List<ConsequenceModel>> GetAllAsync();
        Task<ConsequenceUpdateModel> GetByIdAsync(Guid id);
        Task<ConsequenceModel> PostAsync(ConsequenceUpdateModel model);
        Task<ConsequenceModel> PutAsync(Guid id, ConsequenceUpdateModel model);
        Task DeleteAsync(Guid id);
    }
}
