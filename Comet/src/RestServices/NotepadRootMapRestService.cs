/*
 * Reads notepad root maps for an investigation or audit from the "notepadrootmap" routes: all of
 * them, those for one navigation tab, or grouped into nested lists. Each method logs any exception
 * through the base class and returns null, so callers must check for null as well as for empty
 * lists.
 */
using Comet.Common.Enums;
using Comet.RestServices.Interfaces;
using Comet.Model.NotepadRootMap;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class NotepadRootMapRestService : RestServiceBase, INotepadRootMapRestService, ITransientService
    {
        private readonly IRestService restService;
        private const string url = "notepadrootmap";

        public NotepadRootMapRestService(IRestService restService, ILogger<NotepadRootMapRestService> logger)
            : base(logger)
        {
            this.restService = restService;
        }

        public async Task<List<NotepadRootMapModel>> GetAllAsync(Guid investigationOrAuditId)
        {
            try
            {
                return await this.restService.GetAllAsync<NotepadRootMapModel>($"{url}/{investigationOrAuditId}");
            }
            catch (System.Exception e)
            {
                LogException(e);
                return null;
            }
        }

        public async Task<List<NotepadRootMapModel>> GetByNavigationPosition(CometTabIndexEnum.CometTabIndex navPos, Guid investigationOrAuditId)
        {
            try
            {
                // The enum is interpolated with its ToString, which gives the member name for a
                // defined value. The whole list is read through GetByIdAsync, typed as a list.
                return await this.restService.GetByIdAsync<List<NotepadRootMapModel>>($"{url}/getbynavpos/{navPos}/{investigationOrAuditId}");
            }
            catch (System.Exception e)
            {
                LogException(e);
                return null;
            }
        }

        public async Task<List<List<NotepadRootMapModel>>> GetCategorisedNotepadRootMaps(System.Guid investigationOrAuditId)
        {
            try
            {
                // GetAllAsync is typed on the inner list, so the outer list holds one inner list
                // per group, in the form the server returns them.
                return await this.restService.GetAllAsync<List<NotepadRootMapModel>>($"{url}/get-categories/{investigationOrAuditId}");
            }
            catch (System.Exception e)
            {
                LogException(e);
                return null;
            }
        }
    }
}
