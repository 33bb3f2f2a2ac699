/*
 * Client for scores, which belong to scoring sets, using literal routes under score. Reads return
 * score models, while creating a score posts to the route of its parent set and returns the
 * updated scoring set instead of the score. Every method awaits one call inside a try and logs
 * failures. The model-returning methods fall back to null, while the order update and the delete
 * finish silently.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.ScoringSet;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class ScoreRestService : RestServiceBase, IScoreRestService, ITransientService
    {
        #region Fields
        private readonly IRestService restService;
        #endregion

        #region Constructor
        public ScoreRestService(IRestService restService, ILogger<ScoreRestService> logger) : base(logger)
        {
            this.restService = restService;
        }
        #endregion

        #region Methods
        public async Task<List<ScoreModel>> GetAllAsync()
        {
            try
            {
                return await this.restService.GetAllAsync<ScoreModel>("score");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetAllAsync));
                return null;
            }
        }

        public async Task<List<ScoreModel>> GetAllByScoringSetIdAsync(Guid id)
        {
            try
            {
                // Lists the scores of one scoring set, e.g. set id X gives score/byset/X.
                return await this.restService.GetAllAsync<ScoreModel>($"score/byset/{id}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetAllByScoringSetIdAsync));
                return null;
            }
        }

        public async Task<ScoreModel> GetByIdAsync(Guid id)
        {
            try
            {
                return await this.restService.GetByIdAsync<ScoreModel>($"score/{id}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetByIdAsync));
                return null;
            }
        }

        public async Task<ScoringSetModel> PostAsync(ScoreModel model)
        {
            try
            {
                // Builds the path from the score's ScoringSetId, so that id must be filled in
                // before calling. For example, a score in set X posts to score/X, and the reply is
                // set X as a whole.
                return await this.restService.PostAsync<ScoringSetModel>($"score/{model.ScoringSetId}", model);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(PostAsync));
                return null;
            }
        }

        public async Task<ScoreModel> PutAsync(Guid id, ScoreModel model)
        {
            try
            {
                // Reassigning the parameter only changes the local reference and does not replace
                // the caller's object. Callers must use the return value to see the server's
                // reply.
                model = await this.restService.PutAsync<ScoreModel>($"score/{id}", model);

                return model;
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(PutAsync));
                return null;
            }
        }

        public async Task UpdateOrder(List<ScoreModel> models)
        {
            try //PUT score/order
            {
                // Sends the whole list as one body to score/order and ignores the reply; a failure
                // is only logged.
                await this.restService.PutAsync<ScoreModel>($"score/order", models);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(UpdateOrder));
            }
        }

        public async Task<ScoringSetModel> AddScoreToScoringSet(ScoreModel model)
        {
            try
            {
                // Uses the same route and call as PostAsync: it posts the score to its parent
                // set's route and returns that set.
                return await this.restService.PostAsync<ScoringSetModel>($"score/{model.ScoringSetId}", model);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(AddScoreToScoringSet));
                return null;
            }
        }

        public async Task DeleteScore(Guid scoreId)
        {
            try
            {
                await this.restService.DeleteAsync($"score", scoreId);
            }
            catch (Exception ex)
            {
                
                LogException(ex, nameof(DeleteScore));
            }
        }
        #endregion
    }
}
