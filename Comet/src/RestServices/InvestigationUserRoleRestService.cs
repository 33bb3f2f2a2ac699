/*
 * Wraps the "investigationuserrole" REST routes for listing, reading, creating, updating and
 * deleting investigation user roles, and hands each call to the injected IRestService. Reads and
 * writes log any exception through the base class and return null, so callers must treat null as
 * failure. Delete instead rethrows a new exception after logging.
 */
using Comet.RestServices.Interfaces;
using Comet.Model.InvestigationUserRole;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class InvestigationUserRoleRestService : RestServiceBase, IInvestigationUserRoleRestService, ITransientService
    {
        private readonly IRestService restService;

        public InvestigationUserRoleRestService(IRestService restService, ILogger<InvestigationUserRoleRestService> logger)
            : base(logger)
        {
            this.restService = restService;
        }

        public async Task DeleteAsync(System.Guid id)
        {
            try
            {
                await restService.DeleteAsync("investigationuserrole", id);
            }
            catch (System.Exception e)
            {
                this.LogException(e);
                // The original exception is only logged. Callers get a new exception with a fixed,
                // user-facing message and no inner exception, so the real cause has to be read
                // from the log.
                throw new System.Exception("This Role cannot be deleted");
            }
        }

        public async Task<List<InvestigationUserRoleModel>> GetAllAsync()
        {
            try
            {
                return await this.restService.GetAllAsync<InvestigationUserRoleModel>("investigationuserrole");
            }
            catch (System.Exception e)
            {
                this.LogException(e);
                return null;
            }
        }
        /// <summary>
        /// Returns the update model shape, the same type that PutAsync sends and receives, rather
        /// than the list item type that GetAllAsync returns.
        /// </summary>
        public async Task<InvestigationUserRoleUpdateModel> GetByIdAsync(System.Guid id)
        {
            try
            {
                return await this.restService.GetByIdAsync<InvestigationUserRoleUpdateModel>($"investigationuserrole/{id}");
            }
            catch (System.Exception e)
            {
                this.LogException(e);
                return null;
            }
        }

        public async Task<InvestigationUserRoleModel> PostAsync(InvestigationUserRoleUpdateModel model)
        {
            try
            {
                // Posts the update model and returns the created role in its list-item form, or
                // null if the request throws.
                return await this.restService.PostAsync<InvestigationUserRoleModel, InvestigationUserRoleUpdateModel>("investigationuserrole", model);
            }
            catch (System.Exception e)
            {
                this.LogException(e);
                return null;
            }
        }

        public async Task<InvestigationUserRoleUpdateModel> PutAsync(System.Guid id, InvestigationUserRoleUpdateModel model)
        {
            try
            {
                // Reassigns the parameter to the server's reply. A failed call returns null rather
                // than the model the caller passed in.
                model = await this.restService.PutAsync<InvestigationUserRoleUpdateModel>($"investigationuserrole/{id}", model);
                return model;
            }
            catch (System.Exception e)
            {
                this.LogException(e);
                return null;
            }
        }
    }
}
