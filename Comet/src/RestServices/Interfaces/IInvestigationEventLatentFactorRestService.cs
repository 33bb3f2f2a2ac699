/*
 * Declares investigation event latent factor calls: create, read, update and delete, plus a lookup
 * by event id.
 */
using Comet.Shared.Abstractions;
using Comet.Model.InvestigationEventLatentFactor;

namespace Comet.RestServices.Interfaces
{
    public interface IInvestigationEventLatentFactorRestService : ITransientService
    {
        Task DeleteAsync(Guid id);
        Task<List<InvestigationEventLatentFactorModel>> GetAllAsync();
        /// <summary>
        /// Returns a single model for an event id.
        /// </summary>
        Task<InvestigationEventLatentFactorModel> GetByEventIdAsync(Guid id);
        Task<InvestigationEventLatentFactorModel> GetByIdAsync(Guid id);
        Task<InvestigationEventLatentFactorModel> PostAsync(InvestigationEventLatentFactorModel model);
        Task<InvestigationEventLatentFactorModel> PutAsync(Guid id, InvestigationEventLatentFactorModel model);
    }
}
