/*
 * Asynchronous contract for risk matrix impacts, with create, update, delete, two list calls,
 * fetch by id and reordering.
 */
using Comet.Model.RiskMatrixImpact;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface IRiskMatrixImpactRestService : ITransientService
    {

        /// <summary>
        /// Create and update complete without returning a model, so any refreshed view needs a
        /// separate fetch.
        /// </summary>
        Task CreateRiskMatrixImpactAsync(RiskMatrixImpactUpdateModel model);
        Task UpdateRiskMatrixImpactAsync(Guid id, RiskMatrixImpactUpdateModel model);
        Task DeleteAsync(Guid id);
        Task<List<RiskMatrixImpactModel>> GetAll();
        Task<List<RiskMatrixImpactModel>> GetAllCurrent();
        Task<RiskMatrixImpactModel> GetByIdAsync(Guid id);
        /// <summary>
        /// Takes an impact id and a target order number and returns an impact list.
        /// </summary>
        Task<List<RiskMatrixImpactModel>> Reorder(Guid id, int order);
    }
}
