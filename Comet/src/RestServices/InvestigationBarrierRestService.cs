/*
 * Client for the investigation-barrier endpoints. It covers fetching, creating, replacing and
 * deleting investigation barriers, and listing, creating, updating and deleting the barriers
 * themselves. It also checks whether an investigation barrier is assigned. Each method forwards to
 * the injected IRestService, catches every exception and logs it with the method name through
 * LogException. Methods that return data then return default, which is null for models and lists.
 * The assignment check differs: on failure it returns true, so callers see an unknown state as
 * assigned.
 */
using Comet.Model;
using Comet.Model.InvestigationBarrier;
using Comet.Model.Models.Barrier;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class InvestigationBarrierRestService(IRestService restService, ILogger<InvestigationBarrierRestService> logger) : RestServiceBase(logger), IInvestigationBarrierRestService, ITransientService
    {
        /// <summary>
        /// Prefix for the interpolated routes. CreateBarrierAsync, DeleteBarrierAsync,
        /// GetBarrierDisplayModels, GetBarriers and GetAsInvestigationBarriers spell out the same
        /// prefix as literals, so changing this constant does not move their routes.
        /// </summary>
        private const string url = "investigationbarrier";

        private readonly IRestService restService = restService;

        public async Task CreateBarrierAsync(BarrierUpdateModel model)
        {
            try
            {
                // The reply is read as BarrierUpdateModel and then discarded, so the caller learns
                // of a failure only through the log.
                await this.restService.PostAsync<BarrierUpdateModel>("investigationbarrier/create-barrier", model);
            }
            catch (Exception ex)
            {
                this.LogException(ex, "CreateBarrierAsync");
            }
        }

        public async Task DeleteAsync(Guid id)
        {
            try
            {
                // Deletes an investigation barrier by passing the prefix and the id separately;
                // DeleteBarrierAsync below uses its own delete-barrier route instead.
                await this.restService.DeleteAsync(url, id);
            }
            catch (Exception ex)
            {
                this.LogException(ex, "DeleteAsync");
            }
        }

        public async Task DeleteBarrierAsync(Guid barrierId)
        {
            try
            {
                await this.restService.DeleteAsync("investigationbarrier/delete-barrier", barrierId);
            }
            catch (Exception ex)
            {
                this.LogException(ex, "DeleteBarrierAsync");
            }
        }

        public async Task<List<InvestigationBarrierModel>> GetAllByInvestigationIdAsync(Guid id)
        {
            try
            {
                // For an investigation id g the route is
                // investigationbarrier/getbyinvestigation/g, and a failure yields null rather than
                // an empty list.
                return await this.restService.GetAllAsync<InvestigationBarrierModel>($"{url}/getbyinvestigation/{id}");
            }
            catch (Exception ex)
            {
                this.LogException(ex, "GetAllByInvestigationIdAsync");

                return default;
            }
        }

        public async Task<List<BarrierDisplayModel>> GetBarrierDisplayModels()
        {
            try
            {
                // The trailing slash is part of the literal route, as it is in GetBarriers and
                // GetAsInvestigationBarriers.
                return await this.restService.GetAllAsync<BarrierDisplayModel>($"investigationbarrier/get-display-barriers/");
            }
            catch (Exception ex)
            {
                this.LogException(ex, "GetBarrierDisplayModels");

                return default;
            }
        }

        public async Task<InvestigationBarrierModel> GetByIdAsync(Guid id)
        {
            try
            {
                return await this.restService.GetByIdAsync<InvestigationBarrierModel>($"{url}/{id}");
            }
            catch (Exception ex)
            {
                this.LogException(ex, "GetByIdAsync");

                return default;
            }
        }

        public async Task<List<BarrierModel>> GetBarriers()
        {
            try
            {
                return await this.restService.GetAllAsync<BarrierModel>($"investigationbarrier/get-barriers/");
            }
            catch (Exception ex)
            {
                this.LogException(ex, "GetBarriers");

                return default;
            }
        }

        public async Task<List<InvestigationBarrierModel>> GetAsInvestigationBarriers()
        {

            try
            {
                return await this.restService.GetAllAsync<InvestigationBarrierModel>($"investigationbarrier/get-investigation-barriers/");
            }
            catch (Exception ex)
            {
                this.LogException(ex, "GetAsInvestigationBarriers");

                return default;
            }
        }

        public async Task<InvestigationBarrierModel> PostAsync(InvestigationBarrierUpdateModel model)
        {
            try
            {
                // Uses the two-type PostAsync overload: the update model is sent, and an
                // InvestigationBarrierModel is read back.
                return await this.restService.PostAsync<InvestigationBarrierModel, InvestigationBarrierUpdateModel>(url, model);
            }
            catch (Exception ex)
            {
                this.LogException(ex, "PostAsync");

                return default;
            }
        }

        public async Task<InvestigationBarrierModel> PutAsync(Guid id, InvestigationBarrierModel model)
        {
            try
            {
                // The parameter is reassigned to the server's reply, and that reply is what gets
                // returned.
                model = await restService.PutAsync<InvestigationBarrierModel>($"{url}/{id}", model);

                return model;
            }
            catch (Exception ex)
            {
                LogException(ex, "PutAsync");

                return default;
            }
        }

        public async Task UpdateClientBarrier(Guid barrierId, BarrierUpdateModel model)
        {
            try
            {
                // The barrier id goes in the update-barrier route and the reply is discarded; a
                // failure is only logged.
                await this.restService.PutAsync<BarrierUpdateModel>($"{url}/update-barrier/{barrierId}", model);
            }
            catch (Exception ex)
            {
                this.LogException(ex, "UpdateClientBarrier");
            }
        }

        public async Task<bool> IsInvestigationBarrierAssigned(Guid? investigationBarrierId)
        {
            try
            {
                // A null id interpolates as an empty segment, giving a route that ends in
                // IsInvestigationBarrierAssigned/.
                return await restService.GetAsync<bool>($"{url}/IsInvestigationBarrierAssigned/{investigationBarrierId}");
            }
            catch (Exception ex)
            {
                LogException(ex, "IsInvestigationBarrierAssigned");

                return true;
            }
        }
    }
}
