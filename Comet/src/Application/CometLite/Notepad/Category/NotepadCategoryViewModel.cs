using Comet.Model.NotepadRootMap;
using Comet.Resources;
using Comet.Shared.Abstractions;
using System.Reactive.Disposables;

namespace Comet.Application.CometLite.Notepad.Category;
public class NotepadCategoryViewModel : ViewModelBase, IDisposable
{
    private List<NotepadRootMapModel> currentNotepadRootMaps;
    private Guid eventId;
    private bool hasRootMaps;
    private readonly CompositeDisposable subscriptionSink = new();

    /// <summary>
    /// Starts with an empty list so HasRootMaps and the markup can read it before SetState runs.
    /// </summary>
    public NotepadCategoryViewModel()
    {
        CurrentNotepadRootMaps = new List<NotepadRootMapModel>();
    }

    /// <summary>
    /// Gets or sets the list of notepad root maps for the current investigation
    /// </summary>
    public List<NotepadRootMapModel> CurrentNotepadRootMaps
    {
        get { return currentNotepadRootMaps; }
        set { SetValue(ref currentNotepadRootMaps, value); }
    }

    /// <summary>
    /// Gets or sets the EventId for the current investigation
    /// </summary>
    public Guid EventId
    {
        get { return eventId; }
        set { SetValue(ref eventId, value); }
    }

    /// <summary>
    /// Indicates whether the current notepad has root maps.
    /// </summary>
    public bool HasRootMaps
    {
        get { return hasRootMaps; }
        set { SetValue(ref hasRootMaps, value); }
    }

    public void Dispose()
    {
        subscriptionSink?.Dispose();
    }

    /// <summary>
    /// This method sets the state of the component
    /// </summary>
    /// <param name="incomingNotepadRootMaps">The list of Notepad Root Maps</param>
    /// <param name="eventId">The selected EventId</param>
    public void SetState(List<NotepadRootMapModel> incomingNotepadRootMaps, Guid eventId)
    {
        // Only assigns when the id differs, avoiding a redundant property change notification for
        // the same event.
        if (EventId != eventId)
        {
            EventId = eventId;
        }

        // A null list becomes an empty one, so the foreach in the markup never has to guard
        // against null.
        CurrentNotepadRootMaps = incomingNotepadRootMaps ?? new List<NotepadRootMapModel>();
        // Recomputed from the list on every call, so it stays false for an empty or null incoming
        // list and the markup renders no rows.
        HasRootMaps = CurrentNotepadRootMaps?.Any() == true;
    }
}
