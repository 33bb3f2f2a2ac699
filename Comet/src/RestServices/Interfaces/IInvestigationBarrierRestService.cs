/*
 * Declares investigation barrier calls. Client barriers are created, updated and deleted through
 * BarrierUpdateModel and a barrier id, while investigation barriers have their own post, put,
 * delete and reads. Display models, plain barriers and barriers shaped as investigation barriers
 * are read as separate lists.
 */
using Comet.Model;
using Comet.Model.InvestigationBarrier;
using Comet.Model.Models.Barrier;

namespace Comet.RestServices.Interfaces
{
    public interface IInvestigationBarrierRestService
    {
        Task CreateBarrierAsync(BarrierUpdateModel model);
        Task DeleteAsync(Guid id);
        Task DeleteBarrierAsync(Guid barrierId);
        Task<List<InvestigationBarrierModel>> GetAllByInvestigationIdAsync(Guid id);
        Task<List<BarrierDisplayModel>> GetBarrierDisplayModels();
        Task<InvestigationBarrierModel> GetByIdAsync(Guid id);
        Task<List<BarrierModel>> GetBarriers();
        Task<List<InvestigationBarrierModel>> GetAsInvestigationBarriers();
        Task<InvestigationBarrierModel> PostAsync(InvestigationBarrierUpdateModel model);
        Task<InvestigationBarrierModel> PutAsync(Guid id, InvestigationBarrierModel model);
        Task UpdateClientBarrier(Guid barrierId, BarrierUpdateModel model);
        /// <summary>
        /// Takes a nullable id, so it can be called before an id has been set.
        /// </summary>
        Task<bool> IsInvestigationBarrierAssigned(Guid? investigationBarrierId);
    }
}
