/*
 * Client for risk matrix severities under the riskmatrixseverity route. Create and update go
 * through the toast-aware error path, while delete and the reads only log and fall back to null or
 * to a plain return. Reads come in three list forms (all, current, and the list returned after a
 * reorder) plus a single fetch by id. Every call is awaited inside its try, so a faulted request
 * is caught by that method rather than reaching the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.RiskMatrixSeverity;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class RiskMatrixSeverityRestService : RestServiceBase, IRiskMatrixSeverityRestService, ITransientService
    {
        #region Fields
        private const string url = "riskmatrixseverity";
        private readonly IRestService restService;
        private readonly IToastUiService toastUiService;
        #endregion

        #region Constructor
        public RiskMatrixSeverityRestService(IRestService restService, IToastUiService toastUiService, ILogger<InvestigationBarrierRestService> logger) : base(logger)
        {
            this.restService = restService;
            this.toastUiService = toastUiService;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Create and update discard the response; a failure is logged and shown to the user as an
        /// error toast.
        /// </summary>
        public async Task CreateRiskMatrixSeverityAsync(RiskMatrixSeverityUpdateModel model)
        {
            try
            {
                // Posts to the bare route, and the result of the awaited call is not kept.
                await this.restService.PostAsync<RiskMatrixSeverityUpdateModel>(url, model);
            }
            catch (Exception ex)
            {
                HandleError("Unable to save the severity.", ex, this.toastUiService);
            }
        }

        public async Task UpdateRiskMatrixSeverityAsync(Guid id, RiskMatrixSeverityUpdateModel model)
        {
            try
            {
                // Builds the route by concatenation, e.g. riskmatrixseverity/{id}, which gives the
                // same address as the interpolated form used elsewhere.
                await this.restService.PutAsync<RiskMatrixSeverityUpdateModel>(url + $"/{id}", model);
            }
            catch (Exception ex)
            {
                HandleError("Unable to save the severity.", ex, this.toastUiService);
            }
        }

        public async Task DeleteAsync(Guid id)
        {
            try
            {
                // A failure here is only logged, with no toast, unlike create and update.
                await this.restService.DeleteAsync(url, id);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(DeleteAsync));
            }
        }

        public async Task<List<RiskMatrixSeverityModel>> GetAll()
        {
            try
            {
                return await this.restService.GetAllAsync<RiskMatrixSeverityModel>(url);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetAll));
                return null;
            }
        }
        
        public async Task<List<RiskMatrixSeverityModel>> GetAllCurrent()
        {
            try
            {
                // Uses the same list call as GetAll, pointed at the getAllCurrent sub-route. Which
                // severities count as current is decided by the endpoint.
                return await this.restService.GetAllAsync<RiskMatrixSeverityModel>($"{url}/getAllCurrent");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetAllCurrent));
                return null;
            }
        }

        public async Task<RiskMatrixSeverityModel> GetByIdAsync(Guid id)
        {
            try
            {
                return await this.restService.GetByIdAsync<RiskMatrixSeverityModel>($"{url}/{id}");

            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetByIdAsync));
                return null;
            }
        }

        public async Task<List<RiskMatrixSeverityModel>> Reorder(Guid id, int order)
        {
            try
            {
                // Sends the id and the target position in the path through the list-fetch call and
                // returns the list the server answers with, or null on failure. For example, id X
                // with order 2 gives riskmatrixseverity/reorder/X/2.
                return await this.restService.GetAllAsync<RiskMatrixSeverityModel>($"{url}/reorder/{id}/{order}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(Reorder));
                return null;
            }
        }
        #endregion
    }
}
