using Comet.Model.Models.CometLiteNote;
using Comet.RestServices.Interfaces;

namespace Comet.Application.CometLite.Services.Interfaces;

/// <summary>
/// RestService for processing LiteNote
/// </summary>
public interface ICometLiteNoteRestService : IRestServiceBase
{
    /// <summary>
    /// Create comet lite note
    /// </summary>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<CometLiteNoteModel> CreateAsync(CometLiteNoteModel model);

    /// <summary>
    /// Delete comet lite note
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    Task DeleteAsync(Guid id);

    /// <summary>
    /// Cascade Delete Comet Lite Notes
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    Task CascadeDeleteCometLiteNote(Guid id);

    /// <summary>
    /// Get single comet lite note
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    Task<CometLiteNoteModel> GetAsync(Guid id);

    /// <summary>
    /// Get a comet lite note by investigation event id and notepad root map id
    /// </summary>
    /// <param name="investigationEventId"></param>
    /// <param name="notepadRootMapId"></param>
    /// <returns></returns>
    Task<CometLiteNoteModel> GetByInvestigationEventAndRootMapId(Guid investigationEventId, Guid notepadRootMapId);

    /// <summary>
    /// Get a comet lite note by investigation event id and notepad root map code
    /// </summary>
    /// <param name="investigationEventId"></param>
    /// <param name="code">notepad root map code</param>
    /// <returns></returns>
    Task<CometLiteNoteModel> GetByInvestigationEventAndRootMapCode(Guid investigationEventId, string code);

    /// <summary>
    /// Get a comet lite note by investigation event id
    /// </summary>
    /// <param name="investigationEventId"></param>
    /// <returns></returns>
    Task<List<CometLiteNoteModel>> GetByInvestigationEventId(Guid investigationEventId);

    /// <summary>
    /// Update comet lite note
    /// </summary>
    /// <param name="id"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<CometLiteNoteModel> PutAsync(Guid id, CometLiteNoteModel model);

    /// <summary>
    /// Return true if any Root maps are assigned to an exisitng comet lite note, false if not.
    /// </summary>
    /// <param name="investigationEventId"></param>
    /// <param name="subCategoryCode"></param>
    /// <returns></returns>
    Task<bool> AreRootMapsAssignedToSubCategory(Guid investigationEventId, string subCategoryCode);
}
