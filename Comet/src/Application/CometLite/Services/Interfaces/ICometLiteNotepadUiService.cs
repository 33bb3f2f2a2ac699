using Comet.Application.CometLite.Models;
using Comet.Model.Models.CometLiteNote;
using Comet.Model.NotepadRootMap;
using Comet.Shared.Abstractions;

namespace Comet.Application.CometLite.Services.Interfaces;
/// <summary>
/// Service for processing Comet Lite Notepad
/// </summary>
public interface ICometLiteNotepadUiService : IUiService
{
    /// <summary>
    /// Observable for CheckedNotepadSubCategories
    /// </summary>
    IObservable<Dictionary<string, bool>> CheckedNotepadSubCategories { get; }

    /// <summary>
    /// Creates the model from the view model
    /// </summary>
    /// <param name="model"></param>
    /// <returns></returns>
    CometLiteNoteModel CreateLiteNoteModelFromEditModel(CometLiteNoteEditModel model);

    /// <summary>
    /// Add a Comet Lite Note
    /// </summary>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<Guid> AddCometLiteNote(CometLiteNoteEditModel model);

    /// <summary>
    /// Cascade Delete Comet Lite Note
    /// </summary>
    /// <param name="cometLiteNoteId"></param>
    /// <returns></returns>
    Task CascadeDeleteCometLiteNote(Guid cometLiteNoteId);

    /// <summary>
    /// Create/Update/Delete a Comet Lite Note
    /// </summary>
    /// <param name="model"></param>
    /// <returns></returns>
    Task CreateUpdateOrDeleteCometLiteNote(CometLiteNoteEditModel model);

    /// <summary>
    /// Delete comet lite note
    /// </summary>
    /// <returns></returns>
    Task DeleteCometLiteNote(Guid cometLiteNoteId);

    /// <summary>
    /// Gets all the elements from NotepadRootMap as a categorised list
    /// </summary>
    /// <param name="investigationId"></param>
    /// <returns></returns>
    Task<List<List<NotepadRootMapModel>>> GetCategorisedNotepadRootMaps(Guid investigationId);

    /// <summary>
    /// Find a comet lite note pad entry for the given record
    /// </summary>
    /// <param name="InvestigationEventId"></param>
    /// <param name="notepadRootMapId"></param>
    /// <returns></returns>
    Task<CometLiteNoteModel> GetCometLiteNoteForNotepadRow(Guid InvestigationEventId, Guid notepadRootMapId);

    /// <summary>
    /// Find a comet lite note pad entry for the given record by code
    /// </summary>
    /// <param name="InvestigationEventId"></param>
    /// <param name="code"></param>
    /// <returns></returns>
    Task<CometLiteNoteModel> GetCometLiteNoteForNotepadRowByCode(Guid InvestigationEventId, string code);

    /// <summary>
    /// Instantiate the checked notepad subject
    /// </summary>
    void InstantiateCheckedNotepadSupCategories();

    /// <summary>
    /// Update CheckedNotepadSubCategories
    /// </summary>
    /// <param name="checkedSubCategory"></param>
    void UpdateCheckedNotepadSubCategories(KeyValuePair<string, bool> checkedSubCategory);

    /// <summary>
    /// Update Model
    /// </summary>
    /// <param name="model"></param>
    /// <returns></returns>
    Task UpdateCometLiteNote(CometLiteNoteEditModel model);

    /// <summary>
    /// Return true if any of the exsisting comet lite notes are associated to exsisting RootMaps, false if not.
    /// </summary>
    /// <param name="investigationEventId"></param>
    /// <param name="subCategoryCode"></param>
    /// <returns></returns>
    Task<bool> AreRootMapsAssignedToSubCategory(Guid investigationEventId, string subCategoryCode);
}
