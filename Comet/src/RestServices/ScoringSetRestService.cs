/*
 * Wraps create, read, update and delete for scoring sets on literal scoringset routes through the
 * shared rest client. Each call is awaited inside a try. A failed request is logged under the
 * method's name and turned into null, or into a plain return for the delete, instead of an
 * exception reaching the caller.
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
    public class ScoringSetRestService : RestServiceBase, IScoringSetRestService, ITransientService
    {
        #region Fields
        private readonly IRestService restService;
        #endregion

        #region Constructor
        public ScoringSetRestService(IRestService restService, ILogger<ScoringSetRestService> logger) : base(logger)
        {
            this.restService = restService;
        }
        #endregion

        #region Methods
        public async Task DeleteAsync(Guid id)
        {
            try
            {
                // Passes the id beside the base route rather than interpolating it, leaving the
                // address to the rest client.
                await this.restService.DeleteAsync($"scoringset", id);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(DeleteAsync));
            }
        }

        public async Task<List<ScoringSetModel>> GetAllAsync()
        {
            try
            {
                return await this.restService.GetAllAsync<ScoringSetModel>($"scoringset");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetAllAsync));
                return null;
            }
        }

        public async Task<ScoringSetModel> GetByIdAsync(Guid id)
        {
            try
            {
                // Fetches a single set by id, e.g. scoringset/X.
                return await this.restService.GetByIdAsync<ScoringSetModel>($"scoringset/{id}");

            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetByIdAsync));
                return null;
            }
        }

        public async Task<ScoringSetModel> PostAsync(ScoringSetModel model)
        {
            try
            {
                return await this.restService.PostAsync<ScoringSetModel>($"scoringset", model);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(PostAsync));
                return null;
            }
        }

        public async Task<ScoringSetModel> PutAsync(Guid id, ScoringSetModel model)
        {
            try
            {
                // Only the local parameter is replaced by the reply, and the caller's model object
                // is unchanged. The returned value is what carries the server's version.
                model = await this.restService.PutAsync<ScoringSetModel>($"scoringset/{id}", model);

                return model;
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(PutAsync));
                return null;
            }
        }
        #endregion
    }
}
