/*
 * Wraps the hours-worked HTTP endpoints for the client. Each method builds a route under the
 * hoursworked prefix, sends the request through the injected IRestService, and returns the
 * deserialized reply. The location-and-month queries and the delete put their arguments into a
 * HoursWorkedPostRequestModel and send it as a POST body, while the update uses PUT with the id in
 * the route. Every method catches any exception and logs it through the base class's LogException,
 * tagged with the method name. The methods that return data then return default, which is null for
 * these result types, so callers must check for null rather than catch.
 */
using Comet.Model.AuditLog;
using Comet.Model.Models.HoursWorked;
using Comet.Model.Models.Paging;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class HoursWorkedRestService(ILogger<HoursWorkedRestService> logger, IRestService restService) : RestServiceBase(logger), IHoursWorkedRestService, ITransientService
    {
        private readonly IRestService restService = restService;
        /// <summary>
        /// Route prefix shared by every call in this class; for example, UpdateHoursWorked with id
        /// g sends a PUT to hoursworked/g.
        /// </summary>
        private const string url = "hoursworked";

        public async Task<List<HoursWorkedModel>> GetHoursWorkedByLocationAndMonth(Guid locationId, DateOnly month)
        {
            try
            {
                // Both filters travel in the POST body, not in the route or query string.
                var requestModel = new HoursWorkedPostRequestModel { LocationId = locationId, Month = month };

                var result = await this.restService.PostAsync<List<HoursWorkedModel>>($"{url}/getHoursWorkedByLocationAndMonth", requestModel);

                return result;
            }
            catch (Exception ex)
            {
                this.LogException(ex, "GetHoursWorkedByLocationAndMonth");

                return default;
            }
        }

        public async Task<HoursWorkedModel> InsertHoursWorked(HoursWorkedUpdateModel model)
        {
            try
            {
                // The interpolation yields just the bare prefix, so an insert is a POST to
                // hoursworked itself.
                var result = await this.restService.PostAsync<HoursWorkedModel>($"{url}", model);

                return result;
            }
            catch (Exception ex)
            {
                this.LogException(ex, "InsertHoursWorked");

                return default;
            }
        }

        public async Task<HoursWorkedModel> UpdateHoursWorked(Guid id, HoursWorkedUpdateModel model)
        {
            try
            {
                // The id goes in the route and the update model in the body; the server's reply is
                // returned unchanged.
                var result = await this.restService.PutAsync<HoursWorkedModel>($"{url}/{id}", model);

                return result;
            }
            catch (Exception ex)
            {
                this.LogException(ex, "UpdateHoursWorked");

                return default;
            }
        }

        public async Task<List<HoursWorkedChartDataModel>> GetTotalHoursWorkedByLocationAndMonth(Guid locationId, DateOnly month)
        {
            try
            {
                var requestModel = new HoursWorkedPostRequestModel { LocationId = locationId, Month = month };

                // Same request model and filters as GetHoursWorkedByLocationAndMonth, but a
                // different route and a chart-data result type.
                var result = await this.restService.PostAsync<List<HoursWorkedChartDataModel>>($"{url}/getTotalHoursWorkedByLocationAndMonth", requestModel);

                return result;
            }
            catch (Exception ex)
            {
                this.LogException(ex, "GetTotalHoursWorkedByLocationAndMonth");

                return default;
            }
        }

        public async Task<List<Guid>> GetLocationsWithCompleteHoursWorked(DateOnly month)
        {
            try
            {
                // Only Month is set; LocationId keeps its default value, and the reply is read as
                // a list of location ids.
                var requestModel = new HoursWorkedPostRequestModel { Month = month };

                var result = await this.restService.PostAsync<List<Guid>>($"{url}/getLocationsWithCompleteHoursWorked", requestModel);

                return result;
            }
            catch (Exception ex)
            {
                this.LogException(ex, "GetLocationsWithCompleteHoursWorked");

                return default;
            }
        }

        public async Task<PagedModel<AuditLogModel>> GetAllWorkedHoursAuditLogs(PagedRequestModel request)
        {
            try
            {
                // The paging request is forwarded unchanged as the body, and the reply comes back
                // as one page of audit log entries.
                var result = await this.restService.PostAsync<PagedModel<AuditLogModel>>($"{url}/workedhoursauditlogs", request);

                return result;
            }
            catch (Exception ex)
            {
                this.LogException(ex, "GetAllWorkedHoursAuditLogs");

                return default;
            }
        }

        public async Task DeleteWorkedHours(Guid locationId, DateOnly month)
        {
            try
            {
                var requestModel = new HoursWorkedPostRequestModel { LocationId = locationId, Month = month };

                // Deletion is a POST to a named route, not an HTTP DELETE, and no reply is read. A
                // failure is logged and swallowed, so the returned task completes either way and
                // the caller cannot tell success from failure.
                await this.restService.PostAsync($"{url}/deleteWorkedHours", requestModel, true);
            }
            catch (Exception ex)
            {
                this.LogException(ex, "DeleteWorkedHours");
            }
        }
    }
}
