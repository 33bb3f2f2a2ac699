/*
 * Sends create, read, update and delete calls for latent-factor records of event data to the
 * generic REST service, all under the investigationeventdatalatentfactor route. Each call sits in
 * a try/catch. On an exception the method hands the exception and its own name to the base class's
 * LogException, and the value-returning methods then return null. Callers therefore see null both
 * when a request fails and when the response is null. DeleteAsync returns nothing, so its failures
 * never reach the caller.
 */
using Comet.Model.InvestigationEventDataLatentFactor;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Microsoft.Extensions.Logging;

namespace Comet.Services
{
    /// <summary>
    /// RestServiceBase supplies LogException, and the constructor passes the injected logger up to
    /// it.
    /// </summary>
    public class InvestigationEventDataLatentFactorRestService : RestServiceBase,
        IInvestigationEventDataLatentFactorRestService
    {
        private readonly IRestService restService;

        public InvestigationEventDataLatentFactorRestService(
            IRestService restService, ILogger<InvestigationEventDataLatentFactorRestService> logger) : base(logger)
        {
            this.restService = restService;
        }

        public async Task DeleteAsync(Guid id)
        {
            try
            {
                // The id is passed as a separate argument, while the other methods build the route
                // with the id themselves.
                await this.restService.DeleteAsync("investigationeventdatalatentfactor", id);
            }
            catch (Exception ex)
            {
                this.LogException(ex, nameof(this.DeleteAsync));
            }
        }

        public async Task<List<InvestigationEventDataLatentFactorModel>>
            GetAllAsync()
        {
            try
            {
                // Returns null, not an empty list, when the request throws.
                return await this.restService
                    .GetAllAsync<InvestigationEventDataLatentFactorModel>("investigationeventdatalatentfactor");
            }
            catch (Exception ex)
            {
                this.LogException(ex, nameof(this.GetAllAsync));
                return null;
            }
        }

        public async Task<InvestigationEventDataLatentFactorModel>
            GetByEventDataIdAsync(Guid id)
        {
            try
            {
                // Looks the record up by event data id through the byevent sub-route, for example
                // investigationeventdatalatentfactor/byevent/{id}, and expects a single record
                // back rather than a list.
                return await this.restService
                        .GetByIdAsync<InvestigationEventDataLatentFactorModel>(
                            $"investigationeventdatalatentfactor/byevent/{id}");
            }
            catch (Exception ex)
            {
                this.LogException(ex, nameof(this.GetByEventDataIdAsync));

                return null;
            }
        }

        public async Task<InvestigationEventDataLatentFactorModel>
            GetByIdAsync(Guid id)
        {
            try
            {
                return await this.restService
                        .GetByIdAsync<InvestigationEventDataLatentFactorModel>(
                            $"investigationeventdatalatentfactor/{id}");
            }
            catch (Exception ex)
            {
                this.LogException(ex, nameof(this.GetByIdAsync));

                return null;
            }
        }

        public async Task<InvestigationEventDataLatentFactorModel> PostAsync(
            InvestigationEventDataLatentFactorModel model)
        {
            try
            {
                return await this.restService
                    .PostAsync<InvestigationEventDataLatentFactorModel,
                        InvestigationEventDataLatentFactorModel>(
                        "investigationeventdatalatentfactor", model);
            }
            catch (Exception ex)
            {
                this.LogException(ex, nameof(this.PostAsync));

                return null;
            }
        }

        public async Task<InvestigationEventDataLatentFactorModel> PutAsync(
            Guid id, InvestigationEventDataLatentFactorModel model)
        {
            try
            {
                // Reassigning the parameter only rebinds the local name. The method returns
                // whatever object the REST call produced.
                model = await this.restService
                    .PutAsync<InvestigationEventDataLatentFactorModel>(
                        $"investigationeventdatalatentfactor/{id}", model);

                return model;
            }
            catch (Exception ex)
            {
                this.LogException(ex, nameof(this.PutAsync));

                return null;
            }
        }
    }
}
