/*
 * Forwards score calls to the injected rest client under the riskmatrixscore route, appending the
 * id for single-item reads and updates. Each call is awaited inside its own try, so a faulted task
 * lands in that method's catch instead of reaching the caller. Delete returns nothing, so callers
 * cannot learn from it whether the delete went through.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.RiskMatrixScore;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    /// <summary>
    /// Client for risk matrix scores. Failures are logged, and reads and writes give back null in
    /// place of an exception; a failed create or update is also shown to the user as an error toast.
    /// </summary>
    public class RiskMatrixScoreRestService : RestServiceBase, IRiskMatrixScoreRestService, ITransientService
    {
        #region Fields
        private readonly IRestService restService;
        /// <summary>
        /// Only the create and update paths use this; the reads and the delete only log.
        /// </summary>
        private readonly IToastUiService toastUiService;
        private const string url = "riskmatrixscore";
        #endregion

        #region Constructor
        public RiskMatrixScoreRestService(IRestService restService, IToastUiService toastUiService, ILogger<RiskMatrixScoreRestService> logger) : base(logger)
        {
            this.restService = restService;
            this.toastUiService = toastUiService;
        }
        #endregion

        #region Methods
        public async Task DeleteAsync(Guid scoreId)
        {
            try
            {
                // Passes the base route and the id separately, leaving the final address to the
                // rest client. A failure is logged and swallowed, and the method still completes
                // normally.
                await this.restService.DeleteAsync(url, scoreId);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(DeleteAsync));
            }
        }

        public async Task<List<RiskMatrixScoreModel>> GetAllAsync()
        {
            try
            {
                return await this.restService.GetAllAsync<RiskMatrixScoreModel>(url);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetAllAsync));
                return null;
            }
        }

        public async Task<RiskMatrixScoreModel> GetScoreAsync(Guid scoreId)
        {
            try
            {
                // Single-item route, e.g. score id X gives riskmatrixscore/X. A null result is the
                // failure fallback.
                return await this.restService.GetByIdAsync<RiskMatrixScoreModel>($"{url}/{scoreId}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetScoreAsync));
                return null;
            }
        }

        public async Task<RiskMatrixScoreModel> PostAsync(RiskMatrixScoreUpdateModel model)
        {
            try
            {
                // Unlike PutAsync, both the response type and the body type are given as type
                // arguments. The body is the update model and the response is the full score
                // model.
                return await this.restService.PostAsync<RiskMatrixScoreModel, RiskMatrixScoreUpdateModel>(url, model);
            }
            catch (Exception ex)
            {
                HandleError("Unable to save the score.", ex, this.toastUiService);
                return null;
            }
        }

        public async Task<RiskMatrixScoreModel> PutAsync(Guid scoreId, RiskMatrixScoreUpdateModel model)
        {
            try
            {
                // Puts to riskmatrixscore/{scoreId}. The id goes in the path and is not read from
                // the model.
                return await this.restService.PutAsync<RiskMatrixScoreModel>($"{url}/{scoreId}", model);
            }
            catch (Exception ex)
            {
                HandleError("Unable to save the score.", ex, this.toastUiService);
                return null;
            }
        }
        #endregion
    }
}
