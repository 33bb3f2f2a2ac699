/*
 * Manages risk matrix categories over the "riskmatrixcategory" routes: create, update, delete,
 * list all or only current ones, read one, and move one to a new position. Every request goes
 * through IRestService. Create and update pass failures to the base class HandleError with a fixed
 * message and the toast service, while reads log the exception and return null.
 */
using Comet.RestServices.Interfaces;
using Comet.Model.RiskMatrixCategory;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    /// <summary>
    /// Client for risk matrix categories. A failed create or update is also shown to the user as an
    /// error toast; delete swallows errors after logging, so callers should reload to confirm.
    /// </summary>
    public class RiskMatrixCategoryRestService : RestServiceBase, IRiskMatrixCategoryRestService, ITransientService
    {
        private const string url = "riskmatrixcategory";
        private readonly IRestService restService;
        private readonly IToastUiService toastUiService;

        /// <summary>
        /// The toast service is kept only for HandleError in create and update. The other methods
        /// just log.
        /// </summary>
        public RiskMatrixCategoryRestService(IRestService restService, IToastUiService toastUiService, ILogger<InvestigationBarrierRestService> logger)
            : base(logger)
        {
            this.restService = restService;
            this.toastUiService = toastUiService;
        }

        public async Task CreateRiskMatrixCategoryAsync(RiskMatrixCategoryUpdateModel model)
        {
            try
            {
                // The typed reply is discarded, so the caller does not receive the created
                // category.
                await restService.PostAsync<RiskMatrixCategoryUpdateModel>(url, model);
            }
            catch (Exception e)
            {
                this.HandleError("Unable to save the category.", e, this.toastUiService);
            }
        }

        public async Task UpdateRiskMatrixCategoryAsync(Guid id, RiskMatrixCategoryUpdateModel model)
        {
            try
            {
                // The id in the route names the record to update, and the model in the body
                // carries its new values. The reply is discarded.
                await restService.PutAsync<RiskMatrixCategoryUpdateModel>($"{url}/{id}", model);
            }
            catch (System.Exception e)
            {
                this.HandleError("Unable to save the category.", e, this.toastUiService);
            }
        }

        public async Task DeleteAsync(System.Guid id)
        {
            try
            {
                await this.restService.DeleteAsync(url, id);
            }
            catch (System.Exception e)
            {
                this.LogException(e);
            }
        }

        public async Task<List<RiskMatrixCategoryModel>> GetAll()
        {
            try
            {
                // GetAll and GetAllCurrent hit different routes, the second adding getAllCurrent.
                // The server decides which entries count as current.
                return await restService.GetAllAsync<RiskMatrixCategoryModel>(url);
            }
            catch (Exception e)
            {
                this.LogException(e);
                return null;
            }
        }

        public async Task<List<RiskMatrixCategoryModel>> GetAllCurrent()
        {
            try
            {
                return await restService.GetAllAsync<RiskMatrixCategoryModel>($"riskmatrixcategory/getAllCurrent");
            }
            catch (System.Exception e)
            {
                this.LogException(e);
                return null;
            }
        }

        public async Task<RiskMatrixCategoryModel> GetByIdAsync(System.Guid id)
        {
            try
            {
                // Single reads use GetByIdAsync with the id in the route and return null after
                // logging a failure.
                return await restService.GetByIdAsync<RiskMatrixCategoryModel>($"{url}/{id}");
            }
            catch (Exception e)
            {
                this.LogException(e);
                return null;
            }
        }

        public async Task<List<RiskMatrixCategoryModel>> Reorder(Guid id, int order)
        {
            try
            {
                // The id and target position go into the path, e.g.
                // riskmatrixcategory/reorder/{id}/2 for order 2. The list the server replies with
                // is returned, or null on failure.
                return await restService.GetAllAsync<RiskMatrixCategoryModel>($"{url}/reorder/{id}/{order}");
            }
            catch (System.Exception e)
            {
                this.LogException(e);
                return null;
            }
        }
    }
}
