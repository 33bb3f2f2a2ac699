/*
 * Declares the UI contract for the CometLite notepad. A dictionary mapping sub-category codes to
 * checked flags is exposed as an observable. Async operations add, update, delete and look up
 * CometLite notes and read categorised notepad root maps for an investigation.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Application.CometLite.Models;
using Comet.Model.Models.CometLiteNote;
using Comet.Model.NotepadRootMap;
using Comet.Shared.Abstractions;

namespace Comet.Application.CometLite.Services.Interfaces
{
    
    public interface ICometLiteNotepadUiService : IUiService
    {
        public IObservable<Dictionary<string, bool>> CheckedNotepadSubCategories { get; }

        void InstantiateCheckedNotepadSupCategories();

        /// <summary>
        /// Takes a single KeyValuePair with the same key and value types as
        /// CheckedNotepadSubCategories.
        /// </summary>
        void UpdateCheckedNotepadSubCategories(KeyValuePair<string, bool> checkedSubCategory);

        Task<List<List<NotepadRootMapModel>>> GetCategorisedNotepadRootMaps(Guid investigationId);
        
        Task<Guid> AddCometLiteNote(CometLiteNoteEditModel model); 
        
        Task UpdateCometLiteNote(CometLiteNoteEditModel model);
        
        Task DeleteCometLiteNote(Guid cometLiteNoteId);

        /// <summary>
        /// Takes a single edit model and returns nothing, so the choice between create, update and
        /// delete can rest only on that model.
        /// </summary>
        Task CreateUpdateOrDeleteCometLiteNote(CometLiteNoteEditModel model);
        
        Task CascadeDeleteCometLiteNote(Guid cometLiteNoteId);
        
        Task<CometLiteNoteModel> GetCometLiteNoteForNotepadRow(Guid InvestigationEventId, Guid notepadRootMapId);
        
        public Task<CometLiteNoteModel> GetCometLiteNoteForNotepadRowByCode(Guid InvestigationEventId, string code);

        /// <summary>
        /// The first parameter is named cometFactorId here, while the matching rest service method
        /// names it investigationEventId.
        /// </summary>
        Task<bool> AreRootMapsAssignedToSubCategory(Guid cometFactorId, string subCategoryCode);
    }
}
