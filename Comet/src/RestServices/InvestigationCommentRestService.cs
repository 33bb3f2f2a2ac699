/*
 * Client for the investigation-comment endpoints under the investigationcomment route: list all,
 * list by investigation, fetch one, create and replace. Creation sends a create model and gets a
 * comment model back, while fetch-by-id and replace work with the update model. Each exception is
 * logged with the method name and turned into a null result.
 */
using Comet.Model.InvestigationComment;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class InvestigationCommentRestService(IRestService restService, ILogger<InvestigationCommentRestService> logger) : RestServiceBase(logger), IInvestigationCommentRestService, ITransientService
    {
        private readonly IRestService restService = restService;

        /// <summary>
        /// Unlike the other list method here, the result is typed IEnumerable rather than List.
        /// </summary>
        public async Task<IEnumerable<InvestigationCommentModel>> GetAllAsync()
        {
            try
            {
                return await this.restService.GetAllAsync<InvestigationCommentModel>("investigationcomment");
            }
            catch (Exception ex)
            {
                this.LogException(ex, "GetAllAsync");

                return default;
            }
        }

        public async Task<List<InvestigationCommentModel>> GetAllByInvestigationAsync(Guid investigationId)
        {
            try
            {
                // For an investigation id g the route is
                // investigationcomment/get-by-investigation/g.
                return await this.restService.GetAllAsync<InvestigationCommentModel>($"investigationcomment/get-by-investigation/{investigationId}");
            }
            catch (Exception ex)
            {
                this.LogException(ex, "GetAllByInvestigationAsync");

                return default;
            }
        }

        public async Task<InvestigationCommentUpdateModel> GetByIdAsync(Guid id)
        {
            try
            {
                // The single fetch reads into the update model, the same type PutAsync sends, so a
                // fetched comment can be edited and passed straight back to PutAsync.
                return await this.restService.GetByIdAsync<InvestigationCommentUpdateModel>($"investigationcomment/{id}");
            }
            catch (Exception ex)
            {
                this.LogException(ex, "GetByIdAsync");

                return default;
            }
        }

        public async Task<InvestigationCommentModel> PostAsync(InvestigationCommentCreateModel model)
        {
            try
            {
                // Create goes to the bare prefix, with the create model as the body.
                return await this.restService.PostAsync<InvestigationCommentModel, InvestigationCommentCreateModel>("investigationcomment", model);
            }
            catch (Exception ex)
            {
                this.LogException(ex, "PostAsync");

                return default;
            }
        }

        public async Task<InvestigationCommentUpdateModel> PutAsync(Guid id, InvestigationCommentUpdateModel model)
        {
            try
            {
                // The argument is reassigned to the server's reply before it is returned.
                model = await this.restService.PutAsync<InvestigationCommentUpdateModel>($"investigationcomment/{id}", model);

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
