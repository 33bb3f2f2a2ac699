/*
 * Declares the hazard calls that HazardRestService implements. Its failures come back as null, and
 * delete gives no result.
 */
using Comet.Model.Hazard;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces
{
    public interface IHazardRestService : ITransientService
    {
        Task<List<HazardModel>> GetAllAsync();
        Task<HazardUpdateModel> GetByIdAsync(Guid id);
        Task<HazardModel> PostAsync(HazardUpdateModel model);
        Task<HazardModel> PutAsync(Guid id, HazardUpdateModel model);
        Task DeleteAsync(Guid id);
    }
}
