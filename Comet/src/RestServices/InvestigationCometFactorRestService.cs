/*
 * Client for the investigation comet-factor endpoints. It lists factors, fetches them by id or by
 * investigation, fetches navigation models, creates and replaces factors, reorders them, and
 * toggles a third-party opt-out with a justification. No route constant exists here, so each
 * method spells out the investigationcometfactor prefix itself. Every method logs exceptions
 * through LogException and returns default, except the opt-out toggle, which returns false on
 * failure.
 */
using Comet.Model.InvestigationCometFactor;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class InvestigationCometFactorRestService(IRestService restService, ILogger<InvestigationCometFactorRestService> logger) : RestServiceBase(logger), IInvestigationCometFactorRestService, ITransientService
    {
        private readonly IRestService restService = restService;

        public async Task<InvestigationCometFactorModel> ChangeOrder(Guid id, string increment)
        {
            try
            {
                // The id and the increment string are both placed into the route as given, with a
                // null body; id g and increment s give investigationcometfactor/updateorder/g/s.
                return await this.restService.PostAsync<InvestigationCometFactorModel>($"investigationcometfactor/updateorder/{id}/{increment}", null);
            }
            catch (Exception ex)
            {
                this.LogException(ex, "ChangeOrder");

                return default;
            }
        }

        public async Task<List<InvestigationCometFactorModel>> GetAllAsync()
        {
            try
            {
                return await this.restService.GetAllAsync<InvestigationCometFactorModel>("investigationcometfactor");
            }
            catch (Exception ex)
            {
                this.LogException(ex, "GetAllAsync");

                return default;
            }
        }

        public async Task<InvestigationCometFactorModel> GetByIdAsync(Guid id)
        {
            try
            {
                // A missing or failing factor yields null, so callers must check before using the
                // result.
                return await this.restService.GetByIdAsync<InvestigationCometFactorModel>($"investigationcometfactor/{id}");
            }
            catch (Exception ex)
            {
                this.LogException(ex, "GetByIdAsync");

                return default;
            }
        }

        public async Task<List<InvestigationCometFactorModel>> GetByInvestigationAsync(Guid id)
        {
            try
            {
                return await this.restService.GetAllAsync<InvestigationCometFactorModel>($"investigationcometfactor/byinvestigation/{id}");
            }
            catch (Exception ex)
            {
                this.LogException(ex, "GetByInvestigationAsync");

                return default;
            }
        }

        public async Task<InvestigationCometFactorNavModel> GetNavModelByIdAsync(Guid cometFactorId)
        {
            try
            {
                // Navigation models for a single factor come from a dedicated nav-model-by-id
                // route.
                return await this.restService.GetByIdAsync<InvestigationCometFactorNavModel>($"investigationcometfactor/nav-model-by-id/{cometFactorId}");
            }
            catch (Exception ex)
            {
                this.LogException(ex, "GetNavModelByIdAsync");

                return default;
            }
        }

        public async Task<List<InvestigationCometFactorNavModel>> GetNavModelsByInvestigationIdAsync(Guid id)
        {
            try
            {
                // Calls the same byinvestigation route as GetByInvestigationAsync, but reads the
                // reply as navigation models instead of full models.
                return await this.restService.GetAllAsync<InvestigationCometFactorNavModel>($"investigationcometfactor/byinvestigation/{id}");
            }
            catch (Exception ex)
            {
                this.LogException(ex, "GetNavModelsByInvestigationIdAsync");

                return default;
            }
        }

        public async Task<InvestigationCometFactorModel> PostAsync(InvestigationCometFactorModel model)
        {
            try
            {
                // The same model type is both the body and the result type.
                return await this.restService.PostAsync<InvestigationCometFactorModel, InvestigationCometFactorModel>("investigationcometfactor", model);
            }
            catch (Exception ex)
            {
                this.LogException(ex, "PostAsync");

                return default;
            }
        }

        /// <summary>
        /// Overload of PostAsync that differs only in its parameters: it toggles the third-party
        /// opt-out for the factor id and sends the justification string as the body.
        /// </summary>
        public async Task<bool> PostAsync(Guid id, string justification)
        {
            try
            {
                // The bool comes straight from the non-generic PostAsync. An exception yields
                // false, which callers cannot tell apart from a false reply.
                return await this.restService.PostAsync($"investigationcometfactor/togglethirdpartyoptout/{id}", justification, true);
            }
            catch (Exception ex)
            {
                this.LogException(ex, "PostAsync");

                return false;
            }
        }

        public async Task<InvestigationCometFactorModel> PutAsync(Guid id, InvestigationCometFactorModel model)
        {
            try
            {
                // The argument is reassigned to the server's reply, and that reply is returned.
                model = await this.restService.PutAsync<InvestigationCometFactorModel>($"investigationcometfactor/{id}", model);

                return model;
            }
            catch (Exception ex)
            {
                this.LogException(ex, "PutAsync");

                return default;
            }
        }
    }
}
