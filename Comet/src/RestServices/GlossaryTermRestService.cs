/*
 * CRUD client for glossary terms on the "glossaryterm" route. Read by id, create and update all
 * return GlossaryTermModel; only the request body is typed as GlossaryTermUpdateModel. Each method
 * catches every exception, logs it under its own name and returns null, or completes silently for
 * delete, so a null result or an unchanged list is the caller's only hint of failure.
 */
using Comet.Model.Models.GlossaryTerm;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    /// <summary>
    /// Client for glossary terms. Failures are logged and reach callers as null, or as nothing for
    /// delete.
    /// </summary>
    public class GlossaryTermRestService : RestServiceBase, IGlossaryTermRestService, ITransientService
    {
        #region Fields
        private readonly IRestService restService;
        #endregion

        #region Constructor
        public GlossaryTermRestService(IRestService restService, ILogger<GlossaryTermRestService> logger) : base(logger)
        {
            this.restService = restService;
        }
        #endregion

        #region Methods
        public async Task<List<GlossaryTermModel>> GetAllAsync()
        {
            try
            {
                return await this.restService.GetAllAsync<GlossaryTermModel>("glossaryterm");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetAllAsync));
                return null;
            }
        }

        public async Task<GlossaryTermModel> GetByIdAsync(Guid id)
        {
            try
            {
                // The Guid is appended in its default hyphenated form, e.g. "glossaryterm/"
                // followed by 36 characters.
                return await this.restService.GetByIdAsync<GlossaryTermModel>($"glossaryterm/{id}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetByIdAsync));
                return null;
            }
        }

        public async Task<GlossaryTermModel> PostAsync(GlossaryTermUpdateModel model)
        {
            try
            {
                return await this.restService.PostAsync<GlossaryTermModel>("glossaryterm", model);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(PostAsync));
                return null;
            }
        }

        public async Task<GlossaryTermModel> PutAsync(Guid id, GlossaryTermUpdateModel model)
        {
            try
            {
                // The id in the path picks the term and the model supplies the new values; the
                // reply is read as GlossaryTermModel.
                return await this.restService.PutAsync<GlossaryTermModel>($"glossaryterm/{id}", model);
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
                // The route and the id are passed to DeleteAsync separately. Errors end in the
                // catch below, so the task completes normally after a logged failure.
                await this.restService.DeleteAsync("glossaryterm", id);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(DeleteAsync));
            }
        }
        #endregion
    }
}
