/*
 * CRUD client for consequences on the "consequence" route, with the shared IRestService injected
 * once through the constructor and kept in a readonly field. The list, create and update calls
 * return ConsequenceModel, while GetByIdAsync returns the update model that PostAsync and PutAsync
 * send. Every method catches all exceptions, logs them under its own name and returns null, or
 * simply completes for delete, so callers must treat null as failure.
 */
using Comet.Model.Consequence;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    /// <summary>
    /// Client for consequences. Failures are logged and reach callers as null, or as nothing for
    /// delete.
    /// </summary>
    public class ConsequenceRestService : RestServiceBase, IConsequenceRestService, ITransientService
    {
        #region Fields
        private readonly IRestService restService;
        #endregion

        #region Constructor
        public ConsequenceRestService(IRestService restService, ILogger<ConsequenceRestService> logger) : base(logger)
        {
            this.restService = restService;
        }
        #endregion

        #region Methods
        public async Task<List<ConsequenceModel>> GetAllAsync()
        {
            try
            {
                return await this.restService.GetAllAsync<ConsequenceModel>("consequence");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetAllAsync));
                return null;
            }
        }

        public async Task<ConsequenceUpdateModel> GetByIdAsync(Guid id)
        {
            try
            {
                // The id becomes the last path segment, e.g. "consequence/" followed by the Guid
                // in its default 36-character hyphenated form.
                return await this.restService.GetByIdAsync<ConsequenceUpdateModel>($"consequence/{id}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetByIdAsync));
                return null;
            }
        }

        public async Task<ConsequenceModel> PostAsync(ConsequenceUpdateModel model)
        {
            try
            {
                return await this.restService.PostAsync<ConsequenceModel>("consequence", model);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(PostAsync));
                return null;
            }
        }

        public async Task<ConsequenceModel> PutAsync(Guid id, ConsequenceUpdateModel model)
        {
            try
            {
                // The type argument is explicit, so the update model goes out and the reply is
                // read as ConsequenceModel.
                return await this.restService.PutAsync<ConsequenceModel>($"consequence/{id}", model);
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
                // Completes normally even when the delete fails, because the exception stops at
                // the catch below.
                await this.restService.DeleteAsync("consequence", id);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(DeleteAsync));
            }
        }
        #endregion
    }
}
