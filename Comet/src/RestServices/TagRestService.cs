/*
 * Client for tags on literal tag routes. It mixes two models: listing and create return TagModel,
 * while fetch by id and update work with TagUpdateModel. Failures are logged and mostly turned
 * into null, but delete throws a new exception, so callers must handle it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.Tag;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class TagRestService : RestServiceBase, ITagRestService, ITransientService
    {
        #region Fields
        private readonly IRestService restService;
        #endregion

        #region Constructor
        public TagRestService(IRestService restService, ILogger<TagRestService> logger) : base(logger)
        {
            this.restService = restService;
        }
        #endregion

        #region Methods
        public async Task DeleteAsync(Guid id)
        {
            try
            {
                await this.restService.DeleteAsync($"tag", id);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(DeleteAsync));
                // Unlike the other methods here, delete does not swallow the failure: the caller
                // receives a new exception carrying a message meant for display. The original
                // exception is not attached to it, so its details appear only in the log.
                throw new Exception("This Tag cannot be deleted and may be in use.");
            }
        }

        public async Task<List<TagModel>> GetAllAsync()
        {
            try
            {
                return await this.restService.GetAllAsync<TagModel>($"tag");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetAllAsync));
                return null;
            }
        }

        public async Task<TagUpdateModel> GetByIdAsync(Guid id)
        {
            try
            {
                // Fetches the editable form, TagUpdateModel, rather than the listing model.
                return await this.restService.GetByIdAsync<TagUpdateModel>($"tag/{id}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetByIdAsync));
                return null;
            }
        }

        public async Task<TagModel> PostAsync(TagUpdateModel model)
        {
            try
            {
                // Sends the update model as the body and receives the full tag model, with both
                // named as type arguments.
                return await this.restService.PostAsync<TagModel, TagUpdateModel>($"tag", model);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(PostAsync));
                return null;
            }
        }

        public async Task<TagUpdateModel> PutAsync(Guid id, TagUpdateModel model)
        {
            try
            {
                model = await this.restService.PutAsync<TagUpdateModel>($"tag/{id}", model);

                return model;
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(PutAsync));
                return null;
            }
        }
        #endregion
    }
}
