using Comet.Application.Investigation.Services;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.Investigation;
using Comet.Model.Models.AutoSaveTextField;
using Comet.Model.NotepadRootMap;
using Comet.Shared.Abstractions;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text.Json;

namespace Comet.Application.CometLite.DiscoverAndAnalyse;
public class DiscoverAndAnalyseViewModel : ViewModelBase, IDisposable
{
    private readonly IInvestigationStateUiService investigationStateUiService;
    private readonly IInvestigationUiService investigationUiService;
    private Guid investigationId;
    private InvestigationModel investigation;
    private Guid eventId;
    private int currentNavPosition;
    private bool eventIdLoaded;
    private bool isEdit;
    private bool hasLoaded;
    private readonly Dictionary<string, object> investigationAttachmentsTitle;
    private string barrierButtonLabel;
    private readonly CompositeDisposable subscriptionSink = new();

    public DiscoverAndAnalyseViewModel(
        IInvestigationStateUiService investigationStateUiService,
        IInvestigationUiService investigationUiService)
    {
        this.investigationStateUiService = investigationStateUiService;
        this.investigationUiService = investigationUiService;
    }

    /// <summary>
    /// Gets or sets the position of the navigation at the bottom of the screen
    /// </summary>
    public int CurrentNavPosition
    {
        get { return currentNavPosition; }
        set { SetValue(ref currentNavPosition, value); }
    }

    /// <summary>
    /// Gets or sets the EventId for this investigation
    /// </summary>
    public Guid EventId
    {
        get { return eventId; }
        set { SetValue(ref eventId, value); }
    }

    /// <summary>
    /// Indicates that the EventId has been set and the component can render
    /// </summary>
    public bool EventIdLoaded
    {
        get { return eventIdLoaded; }
        set { SetValue(ref eventIdLoaded, value); }
    }

    /// <summary>
    /// Indicates whether the user is allowed to edit the evidence field
    /// </summary>
    public bool IsEdit
    {
        get { return isEdit; }
        set { SetValue(ref isEdit, value); }
    }

    /// <summary>
    /// Indicates the state of the loading spinner
    /// </summary>
    public bool HasLoaded
    {
        get { return hasLoaded; }
        set { SetValue(ref hasLoaded, value); }
    }

    /// <summary>
    /// Gets or sets the Investigation
    /// </summary>
    public InvestigationModel Investigation
    {
        get { return investigation; }
        set { SetValue(ref investigation, value); }
    }

    /// <summary>
    /// Gets or sets the attachment parameters
    /// </summary>
    public Dictionary<string, object> InvestigationAttachmentsTitle
    {
        get
        {
            // Falls back to a new dictionary holding only the localized title whenever the field
            // is null, building a fresh instance on each read.
            return investigationAttachmentsTitle
                ?? new Dictionary<string, object>
                {
                    {"title", Comet.Resources.InvestigateModule.Investigation.DiscoverAndAnalyse.DiscoverAndAnalyse.InvestigationAttachments}
                };
        }
    }

    /// <summary>
    /// Specifies the Barrier Matrix or Loss Sequence button label
    /// </summary>
    public string BarrierButtonLabel
    {
        get { return barrierButtonLabel; }
        set { SetValue(ref barrierButtonLabel, value); }
    }

    /// <summary>
    /// Subscribes to the current investigation and loads the investigation with the given id.
    /// </summary>
    public async Task InitAsync(Guid investigationId)
    {
        this.investigationId = investigationId;

        // Subscribes before InitAsync loads the investigation, so the value pushed during loading
        // reaches OnNextInvestigation; the subscription lives until Dispose.
        subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));

        await investigationStateUiService.InitAsync(investigationId);

        // Set only after loading completes; if InitAsync throws, the spinner state never flips.
        HasLoaded = true;
    }

    public void OnNextInvestigation(InvestigationModel model)
    {
        // Null values from the stream are ignored, so the previous investigation and flags stay in
        // place.
        if (model is not null)
        {
            investigation = model;
            // Editing is allowed only while the investigation is open, not archived and not
            // deleted; any one of those flags locks it.
            IsEdit = !investigation.IsClosed && !investigation.Archived && !investigation.IsDeleted;
            // Reads the first event only and assumes the list holds at least one; an empty list
            // throws here.
            EventId = investigation.InvestigationEvents[0].InvestigationEventId; //For Comet Lite, we are only worried about one event per investigation
            // An empty Guid means no event is available, which keeps the event-dependent content
            // from rendering.
            EventIdLoaded = EventId != Guid.Empty;

            if (EventIdLoaded)
            {
                // The selected event is published only when a real event id exists.
                investigationStateUiService.SetSelectedEvent(investigation.InvestigationEvents[0]);
            }
            BarrierButtonLabel = model.BarrierButtonLabel;
        }
    }
    /// <summary>
    /// Returns a saver bound to one field name, for use as a per-field autosave callback; the value
    /// is JSON-serialized, so a string "abc" is sent as "\"abc\"". It reads investigation when
    /// invoked, so it must not run before the first non-null investigation arrives.
    /// </summary>
    public Func<string, Task<bool>> SaveField(string fieldName)
        => fieldValue => investigationUiService.UpdateInvestigationByFieldAsync(
            investigation.InvestigationId,
            new AutoSaveFieldModel()
            {
                FieldName = fieldName,
                FieldValue = JsonSerializer.Serialize(fieldValue)
            });

    public void Dispose()
    {
        // Ends the investigation subscription so no more updates reach this view model after
        // disposal.
        subscriptionSink?.Dispose();
    }
}
