/*
 * Holds the notepad root maps for one investigation event and a flag for whether there are any.
 * SetState replaces the list and recomputes HasRootMaps, and every property change goes through
 * SetValue from ViewModelBase. Dispose releases the subscription sink.
 */
using System.Reactive.Disposables;
using Comet.Model.NotepadRootMap;
using Comet.Shared.Abstractions;

namespace Comet.Application.Assured.AssuredLite.DiscoverAndAnalyse.Notepad.NotepadCategory;

public class AssuredLiteNotepadCategoryViewModel : ViewModelBase, IDisposable
{
    private List<NotepadRootMapModel> currentNotepadRootMaps;
    private Guid eventId;
    private bool hasRootMaps;
    private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

    public AssuredLiteNotepadCategoryViewModel()
    {
        CurrentNotepadRootMaps = new List<NotepadRootMapModel>();
    }

    public List<NotepadRootMapModel> CurrentNotepadRootMaps
    {
        get => currentNotepadRootMaps;
        set => SetValue(ref currentNotepadRootMaps, value, true);
    }

    public Guid EventId
    {
        get => eventId;
        set => SetValue(ref eventId, value);
    }

    public bool HasRootMaps
    {
        get => hasRootMaps;
        set => SetValue(ref hasRootMaps, value);
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public void SetState(List<NotepadRootMapModel> incomingNotepadRootMaps, Guid eventId)
    {
        if (EventId != eventId)
        {
            EventId = eventId;
        }

        // A null list is replaced by an empty one, so the list is never null after SetState. For
        // example, null or an empty list gives HasRootMaps false, and one item gives true.
        CurrentNotepadRootMaps = incomingNotepadRootMaps ?? new List<NotepadRootMapModel>();
        HasRootMaps = CurrentNotepadRootMaps?.Any() ?? false;
    }
}
