/*
 * Declares the async REST contract for CometLite notes: create, replace by id, fetch by id, list
 * by investigation event and delete. It also has look-ups that pair an investigation event with a
 * notepad root map id or code.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.Models.CometLiteNote;
using Comet.Shared.Abstractions;

namespace Comet.Application.CometLite.Services.Interfaces
{
    public interface ICometLiteNoteRestService : ITransientService
    {
        public Task<CometLiteNoteModel> CreateAsync(CometLiteNoteModel model);

        public Task<CometLiteNoteModel> PutAsync(Guid id, CometLiteNoteModel model);

        public Task<CometLiteNoteModel> GetAsync(Guid id);

        public Task<List<CometLiteNoteModel>> GetByInvestigationEventId(Guid investigationEventId);

        public Task DeleteAsync(Guid id);

        /// <summary>
        /// Has the same Guid-only signature as DeleteAsync, so callers choose between the two by
        /// name alone.
        /// </summary>
        public Task CascadeDeleteCometLiteNote(Guid id);
        
        public Task<CometLiteNoteModel> GetByInvestigationEventAndRootMapId(Guid investigationEventId, Guid notepadRootMapId);
        
        /// <summary>
        /// Answers with a bool for an investigation event and a sub-category code, and returns no
        /// note.
        /// </summary>
        public Task<bool> AreRootMapsAssignedToSubCategory(Guid investigationEventId, string subCategoryCode);
        public Task<CometLiteNoteModel> GetByInvestigationEventAndRootMapCode(Guid investigationEventId, string code);
    }
}
