/*
 * Loads every release note from the "releasenote/" route through the injected IRestService. Any
 * exception is logged via the base class, and the method then returns null instead of a list, so
 * callers must check for null as well as for an empty list.
 */
using Comet.RestServices.Interfaces;
using Comet.Model.Models.ReleaseNote;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class ReleaseNotesRestService : RestServiceBase, IReleaseNotesRestService, ITransientService
    {
        private readonly IRestService restService;
        
        public ReleaseNotesRestService(IRestService restService, ILogger<CategoryRestService> logger) : base(logger)
            => this.restService = restService;

        public async Task<List<ReleaseNoteModel>> GetAllReleaseNotesAsync()
        {
            try
            {
                return await this.restService.GetAllAsync<ReleaseNoteModel>("releasenote/");
            }
            catch (System.Exception e)
            {
                this.LogException(e);
                return null;
            }
        }
    }
}
