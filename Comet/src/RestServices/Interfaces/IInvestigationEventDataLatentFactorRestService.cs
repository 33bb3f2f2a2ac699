/*
 * Declares investigation event data latent factor calls: create, read, update and delete, plus a
 * lookup by the event data id.
 */
using Comet.Shared.Abstractions;
using Comet.Model.InvestigationEventDataLatentFactor;

namespace Comet.RestServices.Interfaces
{
    public interface IInvestigationEventDataLatentFactorRestService : ITransientService
    {
        Task DeleteAsync(Guid id);
        Task<List<InvestigationEventDataLatentFactorModel>> GetAllAsync();
        /// <summary>
        /// Returns one model for an event data id, not a list.
        /// </summary>
        Task<InvestigationEventDataLatentFactorModel> GetByEventDataIdAsync(Guid id);
        Task<InvestigationEventDataLatentFactorModel> GetByIdAsync(Guid id);
        Task<InvestigationEventDataLatentFactorModel> PostAsync(InvestigationEventDataLatentFactorModel model);
        Task<InvestigationEventDataLatentFactorModel> PutAsync(Guid id, InvestigationEventDataLatentFactorModel model);
    }
}
