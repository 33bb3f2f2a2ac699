/*
 * Asynchronous contract for scores and the scoring sets they belong to.
 */
using Comet.Model.ScoringSet;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface IScoreRestService : ITransientService
    {
        Task<List<ScoreModel>> GetAllAsync();

        Task<List<ScoreModel>> GetAllByScoringSetIdAsync(Guid id);

        Task<ScoreModel> GetByIdAsync(Guid id);

        /// <summary>
        /// Creating a score returns a ScoringSetModel rather than the new score.
        /// </summary>
        Task<ScoringSetModel> PostAsync(ScoreModel model);

        Task<ScoreModel> PutAsync(Guid id, ScoreModel model);

        /// <summary>
        /// Takes a list of scores so their order can be saved in one call, and UpdateOrder returns
        /// no result.
        /// </summary>
        Task UpdateOrder(List<ScoreModel> models);
        Task DeleteScore(Guid scoreId);
    }
}
