/*
 * Adds a note id, its owning event id and evidence text to the notepad root map model.
 */
using Comet.Model.NotepadRootMap;

namespace Comet.Application.CometLite.Models;
public class CometLiteNoteEditModel : NotepadRootMapModel
{
    public Guid CometLiteNoteId { get; set; }
    public Guid InvestigationEventId { get; set; }
    public string Evidence { get; set; }
}
