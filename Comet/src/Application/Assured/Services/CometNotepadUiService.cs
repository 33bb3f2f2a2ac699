/*
 * Returns the notepad root maps linked to one audit or investigation id, exactly as the REST
 * service supplies them.
 */
using Comet.Application.Assured.Services.Interfaces;
using Comet.Model.NotepadRootMap;
using Comet.RestServices.Interfaces;
using Comet.Shared.Abstractions;

namespace Comet.Application.Assured.Services
{
    public class CometNotepadUiService : ICometNotepadUiService, IUiService
    {
        private readonly INotepadRootMapRestService notepadRootMapRestService;

        public CometNotepadUiService(INotepadRootMapRestService notepadRootMapRestService)
        {
            this.notepadRootMapRestService = notepadRootMapRestService;
        }

        /// <summary>
        /// Keeps no state or cache, so every call makes a fresh REST request.
        /// </summary>
        public async Task<List<NotepadRootMapModel>> LoadNotepadRootMaps(Guid investigationOrAuditId)
        {
            // get all notepad root maps linked to the audit or investigation
            var response = await notepadRootMapRestService.GetAllAsync(investigationOrAuditId);
            
            return response;
        }
    }
}
