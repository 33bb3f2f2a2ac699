/*
 * Client for the investigation-change endpoints. It fetches, creates, replaces and deletes
 * changes, lists the essential changes of an investigation, updates only a change's description,
 * and checks whether a change is assigned. Each call goes through the injected IRestService under
 * the investigationchange prefix. Any exception is logged with the method name and then turned
 * into null, or simply swallowed in the delete. IsInvestigationChangeAssigned instead returns true
 * on failure.
 */
using Comet.Model.InvestigationChange;
using Comet.Model.Models.InvestigationChange;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class InvestigationChangeRestService(IRestService restService, ILogger<InvestigationChangeRestService> logger) : RestServiceBase(logger), IInvestigationChangeRestService, ITransientService
    {
        /// <summary>
        /// Route prefix used by every method here; for example, id g gives investigationchange/g.
        /// </summary>
        private const string url = "investigationchange";

        private readonly IRestService restService = restService;

        public async Task DeleteAsync(Guid id)
        {
            try
            {
                // The prefix and id are passed separately; a failure is logged and swallowed, so
                // the caller always sees a completed task.
                await this.restService.DeleteAsync(url, id);
            }
            catch (Exception ex)
            {
                this.LogException(ex, "DeleteAsync");
            }
        }

        public async Task<List<InvestigationChangeModel>> GetAllByInvestigationIdAsync(Guid id)
        {
            try
            {
                return await this.restService.GetAllAsync<InvestigationChangeModel>($"{url}/getbyinvestigation/{id}");
            }
            catch (Exception ex)
            {
                this.LogException(ex, "GetAllByInvestigationIdAsync");

                return default;
            }
        }

        public async Task<InvestigationChangeModel> GetByIdAsync(Guid id)
        {
            try
            {
                return await this.restService.GetByIdAsync<InvestigationChangeModel>($"{url}/{id}");
            }
            catch (Exception ex)
            {
                this.LogException(ex, "GetByIdAsync");

                return default;
            }
        }

        public async Task<List<InvestigationChangeModel>> GetEssentialChanges(Guid investigationId)
        {
            try
            {
                // Same shape as GetAllByInvestigationIdAsync but on the essentials route, keyed by
                // the investigation id.
                return await this.restService.GetAllAsync<InvestigationChangeModel>($"{url}/essentials/{investigationId}");
            }
            catch (Exception ex)
            {
                this.LogException(ex, "GetEssentialChanges");

                return default;
            }
        }

        public async Task<InvestigationChangeModel> PostAsync(InvestigationChangeUpdateModel model)
        {
            try
            {
                // Sends the update model and reads an InvestigationChangeModel back through the
                // two-type overload.
                return await this.restService.PostAsync<InvestigationChangeModel, InvestigationChangeUpdateModel>(url, model);
            }
            catch (Exception ex)
            {
                this.LogException(ex, "PostAsync");

                return default;
            }
        }

        public async Task<InvestigationChangeModel> PutAsync(Guid id, InvestigationChangeModel model)
        {
            try
            {
                model = await this.restService.PutAsync<InvestigationChangeModel>($"{url}/{id}", model);

                return model;
            }
            catch (Exception ex)
            {
                this.LogException(ex, "PutAsync");

                return default;
            }
        }

        public async Task<InvestigationChangeModel> UpdateDescription(InvestigationChangeDescriptionUpdateModel model)
        {
            try
            {
                // The target id comes from the model's own InvestigationChangeId, not from a
                // separate argument. A null model therefore throws before any request is made,
                // lands in the catch, and yields null.
                return await restService.PutAsync<InvestigationChangeModel>($"{url}/update-description/{model.InvestigationChangeId}", model);
            }
            catch (Exception ex)
            {
                LogException(ex, "UpdateDescription");

                return default;
            }
        }

        public async Task<bool> IsInvestigationChangeAssigned(Guid? investigationChangeId)
        {
            try
            {
                // A null id interpolates as an empty segment, so the route ends in
                // isinvestigationchangeassigned/.
                return await restService.GetAsync<bool>($"{url}/isinvestigationchangeassigned/{investigationChangeId}");
            }
            catch (Exception ex)
            {
                LogException(ex, "IsInvestigationChangeAssigned");

                // Returning true on failure means an unreachable server reads as an assigned
                // change.
                return true;
            }
        }
    }
}
