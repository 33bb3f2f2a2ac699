/*
 * Wraps IRestService calls for the "hazard" resource so that each operation maps to one request.
 * List and create use "hazard", read and update add the id to the path, and delete passes the
 * route and the id apart. Each method catches every exception and passes it to the inherited
 * LogException with its own name, so callers never see a throw. A failed read or write comes back
 * as null instead. The restService field is set once by the constructor and is shared by all the
 * calls.
 */
using Comet.Model.Hazard;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    /// <summary>
    /// Client for hazards. Failures are logged and reach callers as null, or as nothing for
    /// delete.
    /// </summary>
    public class HazardRestService : RestServiceBase, IHazardRestService, ITransientService
    {
        #region Fields
        /// <summary>
        /// The request client used by every method; it is only assigned in the constructor.
        /// </summary>
        private readonly IRestService restService;
        #endregion

        #region Constructor
        public HazardRestService(IRestService restService, ILogger<HazardRestService> logger) : base(logger)
        {
            this.restService = restService;
        }
        #endregion

        #region Methods
        public async Task<List<HazardModel>> GetAllAsync()
        {
            try
            {
                // The list is typed as HazardModel, whereas a single read by id returns
                // HazardUpdateModel.
                return await this.restService.GetAllAsync<HazardModel>("hazard");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetAllAsync));
                // Null signals the failure, so a caller that enumerates the result without
                // checking would throw.
                return null;
            }
        }

        public async Task<HazardUpdateModel> GetByIdAsync(Guid id)
        {
            try
            {
                // The id is written in the default Guid format, giving for example
                // "hazard/3f2504e0-4f89-11d3-9a0c-0305e82c3301".
                return await this.restService.GetByIdAsync<HazardUpdateModel>($"hazard/{id}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetByIdAsync));
                return null;
            }
        }

        public async Task<HazardModel> PostAsync(HazardUpdateModel model)
        {
            try
            {
                // The update model travels as the body, and the created record is read back as
                // HazardModel.
                return await this.restService.PostAsync<HazardModel>("hazard", model);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(PostAsync));
                return null;
            }
        }

        public async Task<HazardModel> PutAsync(Guid id, HazardUpdateModel model)
        {
            try
            {
                return await this.restService.PutAsync<HazardModel>($"hazard/{id}", model);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(PutAsync));
                return null;
            }
        }

        public async Task DeleteAsync(Guid id)
        {
            try
            {
                // The id goes to DeleteAsync as a separate argument rather than being put into the
                // path.
                await this.restService.DeleteAsync("hazard", id);
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so a failed delete looks the same to
                // the caller as a successful one.
                LogException(ex, nameof(DeleteAsync));
            }
        }
        #endregion
    }
}
