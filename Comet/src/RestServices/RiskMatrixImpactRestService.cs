/*
 * Manages risk matrix impacts over the "riskmatriximpact" routes: create and update, delete,
 * listing all or only current impacts, fetching one, and changing an impact's position. All
 * requests go through IRestService. Create and update send any exception to the base HandleError
 * with a fixed message and the toast service, and the list and single reads return null after
 * logging.
 */
using Comet.RestServices.Interfaces;
using Comet.Model.RiskMatrixImpact;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    /// <summary>
    /// Client for risk matrix impacts. A failed create or update is also shown to the user as an
    /// error toast; the other calls log errors and return normally.
    /// </summary>
    public class RiskMatrixImpactRestService : RestServiceBase, IRiskMatrixImpactRestService, ITransientService
    {
        private const string url = "riskmatriximpact";
        private readonly IRestService restService;
        private readonly IToastUiService toastUiService;

        /// <summary>
        /// Both injected services are kept for the object's lifetime. The logger goes only to
        /// RestServiceBase.
        /// </summary>
        public RiskMatrixImpactRestService(IRestService restService, IToastUiService toastUiService, ILogger<InvestigationBarrierRestService> logger)
            : base(logger)
        {
            this.restService = restService;
            this.toastUiService = toastUiService;
        }

        public async Task CreateRiskMatrixImpactAsync(RiskMatrixImpactUpdateModel model)
        {
            try
            {
                // Posts the update model to the base route and drops the reply, so the new impact
                // is not handed back to the caller.
                await restService.PostAsync<RiskMatrixImpactUpdateModel>(url, model);
            }
            catch (Exception e)
            {
                this.HandleError("Unable to save the impact.", e, this.toastUiService);
            }
        }

        public async Task UpdateRiskMatrixImpactAsync(Guid id, RiskMatrixImpactUpdateModel model)
        {
            try
            {
                // PUTs to the impact's own route. The reply is dropped, so the caller keeps only
                // its local copy.
                await restService.PutAsync<RiskMatrixImpactUpdateModel>($"{url}/{id}", model);
            }
            catch (System.Exception e)
            {
                this.HandleError("Unable to save the impact.", e, this.toastUiService);
            }
        }

        public async Task DeleteAsync(System.Guid id)
        {
            try
            {
                // Addresses the impact by url and id and ignores whatever DeleteAsync returns.
                await this.restService.DeleteAsync(url, id);
            }
            catch (System.Exception e)
            {
                this.LogException(e);
            }
        }

        public async Task<List<RiskMatrixImpactModel>> GetAll()
        {
            try
            {
                return await restService.GetAllAsync<RiskMatrixImpactModel>(url);
            }
            catch (System.Exception e)
            {
                this.LogException(e);
                return null;
            }
        }

        public async Task<List<RiskMatrixImpactModel>> GetAllCurrent()
        {
            try
            {
                // The current-only list uses a literal route equal to url plus "/getAllCurrent".
                return await restService.GetAllAsync<RiskMatrixImpactModel>($"riskmatriximpact/getAllCurrent");
            }
            catch (System.Exception e)
            {
                this.LogException(e);
                return null;
            }
        }

        public async Task<RiskMatrixImpactModel> GetByIdAsync(System.Guid id)
        {
            try
            {
                return await restService.GetByIdAsync<RiskMatrixImpactModel>($"{url}/{id}");
            }
            catch (System.Exception e)
            {
                this.LogException(e);
                return null;
            }
        }

        public async Task<List<RiskMatrixImpactModel>> Reorder(Guid id, int order)
        {
            try
            {
                // The new position is the last path segment, e.g. riskmatriximpact/reorder/{id}/0
                // for order 0. The reply list is returned as sent, or null on error.
                return await restService.GetAllAsync<RiskMatrixImpactModel>($"{url}/reorder/{id}/{order}");
            }
            catch (System.Exception e)
            {
                this.LogException(e);
                return null;
            }
        }
    }
}
