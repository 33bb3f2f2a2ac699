/*
 * Gives typed access to latent-factor records of investigation events through the shared REST
 * service, all under the investigationeventlatentfactor route. Each request sits in its own
 * try/catch. On an exception the method passes the exception and its own name to LogException from
 * RestServiceBase, then returns null, or simply returns in the case of delete. A null result can
 * mean either a failed request or an empty server answer, and callers cannot tell which.
 */
using Comet.Model.InvestigationEventLatentFactor;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Microsoft.Extensions.Logging;

namespace Comet.Services
{
    public class InvestigationEventLatentFactorRestService : RestServiceBase, IInvestigationEventLatentFactorRestService
    {
        private readonly IRestService restService;

        public InvestigationEventLatentFactorRestService(
            IRestService restService, ILogger<InvestigationEventLatentFactorRestService> logger) : base(logger)
        {
            this.restService = restService;
        }
 
        public async Task DeleteAsync(Guid id)
        {
            try
            {
                // Unlike the read and write methods, the route and the id are passed separately
                // rather than joined into one path.
                await this.restService.DeleteAsync("investigationeventlatentfactor", id);
            }
            catch (Exception ex)
            {
                this.LogException(ex, nameof(this.DeleteAsync));
            }
        }

        public async Task<List<InvestigationEventLatentFactorModel>>
            GetAllAsync()
        {
            try
            {
                return await this.restService
                    .GetAllAsync<InvestigationEventLatentFactorModel>("investigationeventlatentfactor");
            }
            catch (Exception ex)
            {
                this.LogException(ex, nameof(this.GetAllAsync));
                // A failed fetch gives null rather than an empty list, so callers must check for
                // null before iterating.
                return null;
            }
        }

        public async Task<InvestigationEventLatentFactorModel>
            GetByEventIdAsync(Guid id)
        {
            try
            {
                // The byevent route takes the event id, for example
                // investigationeventlatentfactor/byevent/{id}, and returns one record, not a list.
                return await this.restService
                        .GetByIdAsync<InvestigationEventLatentFactorModel>(
                            $"investigationeventlatentfactor/byevent/{id}");
            }
            catch (Exception ex)
            {
                this.LogException(ex, nameof(this.GetByEventIdAsync));

                return null;
            }
        }

        public async Task<InvestigationEventLatentFactorModel>
            GetByIdAsync(Guid id)
        {
            try
            {
                return await this.restService
                        .GetByIdAsync<InvestigationEventLatentFactorModel>(
                            $"investigationeventlatentfactor/{id}");
            }
            catch (Exception ex)
            {
                this.LogException(ex, nameof(this.GetByIdAsync));

                return null;
            }
        }

        public async Task<InvestigationEventLatentFactorModel> PostAsync(
            InvestigationEventLatentFactorModel model)
        {
            try
            {
                return await this.restService
                    .PostAsync<InvestigationEventLatentFactorModel,
                        InvestigationEventLatentFactorModel>(
                        "investigationeventlatentfactor", model);
            }
            catch (Exception ex)
            {
                this.LogException(ex, nameof(this.PostAsync));

                return null;
            }
        }

        public async Task<InvestigationEventLatentFactorModel> PutAsync(
            Guid id, InvestigationEventLatentFactorModel model)
        {
            try
            {
                // The server's reply replaces the local reference. It is returned as received, or
                // null is returned if the call threw.
                model = await this.restService
                    .PutAsync<InvestigationEventLatentFactorModel>(
                        $"investigationeventlatentfactor/{id}", model);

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
