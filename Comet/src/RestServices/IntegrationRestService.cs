/*
 * Client for the integration-run endpoints: it lists runs page by page, fetches runs for a field
 * request, and asks the server to repeat one run. The two read methods swallow any exception and
 * return null without logging anything. RepeatIntegrationRun instead hands a user-facing message,
 * the exception and the toast service to the base class's HandleError, and then returns null.
 */
using Comet.Model.Models.Integration;
using Comet.Model.Models.Paging;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class IntegrationRestService(IRestService restService, IToastUiService toastUiService, ILogger<IntegrationRestService> logger) : RestServiceBase(logger), IIntegrationRestService, ITransientService
    {
        /// <summary>
        /// Route prefix; for example, run id 7 gives integration/runs/7/repeat.
        /// </summary>
        private const string Url = "integration";

        private readonly IRestService restService = restService;
        private readonly IToastUiService toastUiService = toastUiService;

        public async Task<PagedModel<IntegrationRunModel>> GetIntegrationRuns(PagedRequestModel request)
        {
            try
            {
                // A bare catch below turns any failure into null with no log entry, so a null page
                // is the only sign of an error.
                return await this.restService.PostAsync<PagedModel<IntegrationRunModel>>($"{Url}/runs", request);
            }
            catch
            {
                return null;
            }
        }

        public async Task<List<IntegrationRunModel>> GetIntegrationRunFields(FieldRequestModel request)
        {
            try
            {
                return await this.restService.PostAsync<List<IntegrationRunModel>>($"{Url}/runs/fields", request);
            }
            catch
            {
                return null;
            }
        }

        public async Task<IntegrationRunModel> RepeatIntegrationRun(int runId)
        {
            try
            {
                // The request carries a null body; the run id in the route is the only input the
                // server receives.
                return await restService.PostAsync<IntegrationRunModel>($"{Url}/runs/{runId}/repeat", null, false);
            }
            catch (Exception ex)
            {
                HandleError("Unable to queue the integration run.", ex, toastUiService);

                return null;
            }
        }
    }
}
