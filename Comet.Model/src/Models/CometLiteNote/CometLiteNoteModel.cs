/*
 * Evidence text tied to an investigation event and a notepad root map.
 */
namespace Comet.Model.Models.CometLiteNote;

public class CometLiteNoteModel
{
    public Guid CometLiteNoteId { get; set; }
    public Guid InvestigationEventId { get; set; }
    public Guid NotepadRootMapId { get; set; }
    public string Evidence { get; set; }
}
