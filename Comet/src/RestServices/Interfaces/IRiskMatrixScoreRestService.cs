/*
 * Asynchronous contract for risk matrix scores, with fetch one, fetch all, create, update by id
 * and delete calls.
 */
using Comet.Model.RiskMatrixScore;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface IRiskMatrixScoreRestService : ITransientService
    {
        Task<RiskMatrixScoreModel> GetScoreAsync(Guid scoreId);

        Task<List<RiskMatrixScoreModel>> GetAllAsync();

        /// <summary>
        /// Create and update take the update model and return the full score model.
        /// </summary>
        Task<RiskMatrixScoreModel> PostAsync(RiskMatrixScoreUpdateModel model);

        Task<RiskMatrixScoreModel> PutAsync(Guid scoreId, RiskMatrixScoreUpdateModel model);

        Task DeleteAsync(Guid scoreId);
    }
}
