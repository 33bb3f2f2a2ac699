/*
 * Asynchronous contract for risk matrix likelihoods, with create, update, delete, two list calls,
 * fetch by id and reordering.
 */
using Comet.Model.RiskMatrixLikelihood;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface IRiskMatrixLikelihoodRestService : ITransientService
    {
        /// <summary>
        /// Neither create nor update returns the saved likelihood, so callers fetch it again to see
        /// the result.
        /// </summary>
        Task CreateRiskMatrixLikelihoodAsync(RiskMatrixLikelihoodUpdateModel model);
        Task UpdateRiskMatrixLikelihoodAsync(Guid id, RiskMatrixLikelihoodUpdateModel model);
        Task DeleteAsync(Guid id);
        Task<List<RiskMatrixLikelihoodModel>> GetAll();
        Task<List<RiskMatrixLikelihoodModel>> GetAllCurrent();
        Task<RiskMatrixLikelihoodModel> GetByIdAsync(Guid id);
        /// <summary>
        /// Places one likelihood at the given order number and returns a likelihood list.
        /// </summary>
        Task<List<RiskMatrixLikelihoodModel>> Reorder(Guid id, int order);
    }
}
