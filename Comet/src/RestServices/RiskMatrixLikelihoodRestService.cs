/*
 * Manages risk matrix likelihoods over the "riskmatrixlikelihood" routes, covering create, update,
 * delete, full and current-only lists, single reads and reordering. Every request is made through
 * IRestService. Create and update route failures to HandleError from the base class, along with a
 * fixed message and the toast service, while the remaining calls only log.
 */
using Comet.RestServices.Interfaces;
using Comet.Model.RiskMatrixLikelihood;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    /// <summary>
    /// Client for risk matrix likelihoods. A failed create or update is also shown to the user as an
    /// error toast; the other calls log errors, and reads return null on failure.
    /// </summary>
    public class RiskMatrixLikelihoodRestService : RestServiceBase, IRiskMatrixLikelihoodRestService, ITransientService
    {
        private const string url = "riskmatrixlikelihood";
        private readonly IRestService restService;
        private readonly IToastUiService toastUiService;

        public RiskMatrixLikelihoodRestService(IRestService restService, IToastUiService toastUiService, ILogger<InvestigationBarrierRestService> logger)
            : base(logger)
        {
            this.restService = restService;
            this.toastUiService = toastUiService;
        }

        public async Task CreateRiskMatrixLikelihoodAsync(RiskMatrixLikelihoodUpdateModel model)
        {
            try
            {
                // Sends the model to the base route and returns nothing. The reply, typed as the
                // update model, is not used.
                await restService.PostAsync<RiskMatrixLikelihoodUpdateModel>(url, model);
            }
            catch (Exception e)
            {
                this.HandleError("Unable to save the likelihood.", e, this.toastUiService);
            }
        }

        public async Task UpdateRiskMatrixLikelihoodAsync(Guid id, RiskMatrixLikelihoodUpdateModel model)
        {
            try
            {
                // PUTs the model to {url}/{id}, so the record is chosen by the id parameter in the
                // route. The reply is not used.
                await restService.PutAsync<RiskMatrixLikelihoodUpdateModel>($"{url}/{id}", model);
            }
            catch (System.Exception e)
            {
                this.HandleError("Unable to save the likelihood.", e, this.toastUiService);
            }
        }

        public async Task DeleteAsync(System.Guid id)
        {
            try
            {
                // A failed delete is only logged, so nothing tells the caller that it failed.
                await restService.DeleteAsync(url, id);
            }
            catch (System.Exception e)
            {
                this.LogException(e);
            }
        }

        public async Task<List<RiskMatrixLikelihoodModel>> GetAll()
        {
            try
            {
                return await restService.GetAllAsync<RiskMatrixLikelihoodModel>(url);
            }
            catch (Exception e)
            {
                this.LogException(e);
                return null;
            }
        }

        public async Task<List<RiskMatrixLikelihoodModel>> GetAllCurrent()
        {
            try
            {
                // Targets the same resource as GetAll but through the getAllCurrent route, so the
                // server decides which likelihoods are left out.
                return await restService.GetAllAsync<RiskMatrixLikelihoodModel>($"riskmatrixlikelihood/getAllCurrent");
            }
            catch (System.Exception e)
            {
                this.LogException(e);
                return null;
            }
        }

        public async Task<RiskMatrixLikelihoodModel> GetByIdAsync(System.Guid id)
        {
            try
            {
                // Reads one likelihood from {url}/{id}. A logged failure yields null.
                return await restService.GetByIdAsync<RiskMatrixLikelihoodModel>($"{url}/{id}");
            }
            catch (Exception e)
            {
                this.LogException(e);
                return null;
            }
        }

        public async Task<List<RiskMatrixLikelihoodModel>> Reorder(Guid id, int order)
        {
            try
            {
                // Puts the id and order in the path, e.g. order 3 gives
                // riskmatrixlikelihood/reorder/{id}/3. Returns the list the server replies with,
                // not a list reordered on the client.
                return await restService.GetAllAsync<RiskMatrixLikelihoodModel>($"{url}/reorder/{id}/{order}");
            }
            catch (System.Exception e)
            {
                this.LogException(e);
                return null;
            }
        }
    }
}
