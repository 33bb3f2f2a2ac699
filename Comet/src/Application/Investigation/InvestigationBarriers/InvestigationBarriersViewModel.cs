/*
 * Lets a user pick an investigation barrier and assign it to, or remove it from, the current event
 * or event-data item, and keeps the assign button's enabled state and guidance text in step with
 * the selection. InitAsync must run first: it stores the item, reads the unique-assignment
 * setting, and then subscribes to the current investigation and to the selected-item stream that
 * matches the item's type. Investigation notifications refill the barrier list and labels and
 * re-evaluate the button, while selected-item notifications replace CurrentEvent. Assign and
 * remove call the barrier service, hand the updated item to the state service, refresh the
 * investigation and re-evaluate the button.
 */
using System.Reactive.Disposables;
using Comet.Model.Interface;
using Comet.Model.Investigation;
using Comet.Model.InvestigationBarrier;
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationEventData;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Application.Investigation.Services.Interfaces;

namespace Comet.Application.Investigation.InvestigationBarriers;

public class InvestigationBarriersViewModel : ViewModelBase, IDisposable
{
    private readonly IInvestigationStateUiService investigationStateUiService;
    private readonly IInvestigationBarrierUiService investigationBarrierUiService;
    private readonly IPdfSettingsUiService pdfSettingsUiService;

    private string barrierButtonLabel;
    private string barrierControlType;
    private IInvestigationEventModel currentEvent;
    private bool disableAssignBarrier;
    private bool hasAssignedBarriers;
    private List<InvestigationBarrierModel> investigationBarriers;
    private Guid? selectedInvestigationBarrierId;
    private bool uniqueEventBarriers;
    private string addBarrierGuidanceString;
    private string defaultBarrierGuidanceString = string.Empty;
    private bool isReadOnly = false;
    private string tileType;
    /// <summary>
    /// True when the selected barrier id appears in the current item's barrier list; it expects
    /// CurrentEvent and its InvestigationBarriers to be non-null whenever it is read.
    /// </summary>
    private bool assignedToThis => CurrentEvent.InvestigationBarriers.Any(x => x.InvestigationBarrierId == SelectedInvestigationBarrierId);
    /// <summary>
    /// Holds the subscriptions added in InitAsync so that Dispose releases them together.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();

    public InvestigationBarriersViewModel(IInvestigationStateUiService investigationStateUiService,
        IInvestigationBarrierUiService investigationBarrierUiService,
        IPdfSettingsUiService pdfSettingsUiService)
    {
        this.investigationStateUiService = investigationStateUiService;
        this.investigationBarrierUiService = investigationBarrierUiService;
        this.pdfSettingsUiService = pdfSettingsUiService;

        DisableAssignBarrier = true;
        // CurrentEvent is still null here, so the type test fails and tileType starts as the
        // event-data label; InitAsync recomputes it from the real item.
        tileType = CurrentEvent is InvestigationEventModel ? Resources.InvestigateModule.Investigation.SidGrid.SidGrid.Event : Resources.InvestigateModule.Investigation.SidGrid.SidGrid.EventData;
    }

    public event EventHandler<object> BarrierCleared;

    public bool DisableAssignBarrier
    {
        get => disableAssignBarrier;
        set => SetValue(ref disableAssignBarrier, value);
    }

    public IInvestigationEventModel CurrentEvent
    {
        get => currentEvent;
        set => SetValue(ref currentEvent, value);
    }

    public bool HasAssignedBarriers
    {
        get => hasAssignedBarriers;
        set => SetValue(ref hasAssignedBarriers, value);
    }

    public List<InvestigationBarrierModel> InvestigationBarriers
    {
        get => investigationBarriers;
        set => SetValue(ref investigationBarriers, value, true);
    }

    public Guid? SelectedInvestigationBarrierId
    {
        get => selectedInvestigationBarrierId;
        set => SetValue(ref selectedInvestigationBarrierId, value);
    }

    public string AddBarrierGuidanceString { get => addBarrierGuidanceString; set => SetValue(ref addBarrierGuidanceString, value); }
    public string BarrierButtonLabel { get => barrierButtonLabel; set => SetValue(ref barrierButtonLabel, value); }
    public string BarrierControlType { get => barrierControlType; set => SetValue(ref barrierControlType, value); }
    public bool IsReadOnly
    {
        get => isReadOnly;
        set => SetValue(ref isReadOnly, value);
    }

    public void Dispose()
    {
        subscriptionSink?.Dispose();
    }

    public async Task InitAsync(IInvestigationEventModel IEvent, bool isReadOnly)
    {
        CurrentEvent = IEvent;
        IsReadOnly = isReadOnly;
        tileType = IEvent is InvestigationEventModel ? Resources.InvestigateModule.Investigation.SidGrid.SidGrid.Event : Resources.InvestigateModule.Investigation.SidGrid.SidGrid.EventData;
        UpdateHasAssignedBarriers();

        // The setting is read before the subscriptions are added, so investigation notifications
        // handled afterwards re-evaluate the button with uniqueEventBarriers already set.
        var settings = await pdfSettingsUiService.GetValues();
        uniqueEventBarriers = settings.UniqueAssignmentOfBarriersAndChanges;

        subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
        // Only one selected-item stream is followed: events for InvestigationEventModel items and
        // event data otherwise, matching the type test used when assigning and removing.
        subscriptionSink.Add(IEvent is InvestigationEventModel ? investigationStateUiService.SelectedEvent.Subscribe(OnNextSelectedEvent) : investigationStateUiService.SelectedEventData.Subscribe(OnNextSelectedEventData));
    }

    /// <summary>
    /// Stores the picked barrier, where null clears the selection, and then recomputes whether it
    /// can be assigned.
    /// </summary>
    public async Task HandleBarrierSelection(Guid? selectedBarrierId)
    {
        SelectedInvestigationBarrierId = selectedBarrierId;
        await ShouldDisableAssignBarrierButton();
    }

    /// <summary>
    /// Does nothing without a selection. A successful assignment clears the selection, so the final
    /// re-evaluation disables the button, and with unique assignment on it also shows the default
    /// prompt.
    /// </summary>
    public async Task AssignInvestigationBarrierAsync()
    {
        if (!SelectedInvestigationBarrierId.HasValue)
        {
            return;
        }

        await AssignBarrierToInvesigationIEventAsync();
        await investigationStateUiService.RefreshInvestigationAsync();
        await ShouldDisableAssignBarrierButton();
    }

    /// <summary>
    /// Ignores a null barrier; otherwise it removes the barrier from the current item, refreshes
    /// the investigation and re-evaluates the button.
    /// </summary>
    public async Task RemoveBarrierAssignmentAsync(InvestigationBarrierModel barrier)
    {
        if (barrier is null)
        {
            return;
        }

        await RemoveBarrierFromInvesigationIEvent(barrier);
        await investigationStateUiService.RefreshInvestigationAsync();
        await ShouldDisableAssignBarrierButton();
    }

    /// <summary>
    /// Sets DisableAssignBarrier and AddBarrierGuidanceString from the selection, the read-only
    /// flag and the unique-assignment setting. With the setting on, a barrier that the service
    /// reports as assigned anywhere also blocks assignment. Example: unique on, barrier B selected
    /// and assigned to another event. The service returns true and assignedToThis is false, so the
    /// button is disabled and the text says B is already assigned to an event.
    /// </summary>
    private async Task ShouldDisableAssignBarrierButton()
    {
        if (uniqueEventBarriers)
        {
            bool disable = !SelectedInvestigationBarrierId.HasValue;

            if (!disable)
            {
                disable = await IsInvestigationBarrierAssigned(SelectedInvestigationBarrierId);
            }

            DisableAssignBarrier = disable ||assignedToThis || IsReadOnly; 

            if (DisableAssignBarrier)
            {
                if (!SelectedInvestigationBarrierId.HasValue)
                {
                    AddBarrierGuidanceString = defaultBarrierGuidanceString;
                }
                else
                {
                    // A disabled case that still has a selection gets the already-on-this-item
                    // text when the barrier is on this item, and the already-assigned-to-an-event
                    // text otherwise.
                    if (assignedToThis)
                    {
                        AddBarrierGuidanceString = $"{Resources.InvestigateModule.Investigation.SidGrid.SidGrid.This} {BarrierControlType.ToLower()} {Resources.InvestigateModule.Investigation.SidGrid.SidGrid.IsAlreadyAssignedToThis} {tileType}";
                    }
                    else
                    {
                        AddBarrierGuidanceString = $"{Resources.InvestigateModule.Investigation.SidGrid.SidGrid.This} {BarrierControlType.ToLower()} {Resources.InvestigateModule.Investigation.SidGrid.SidGrid.IsAlreadyAssignedToEvent}";
                    }
                }
            }
            else
            {
                AddBarrierGuidanceString = string.Empty;
            }
        }
        else
        {
            // Without unique assignment, a barrier used elsewhere can still be assigned. Only a
            // missing selection, a barrier already on this item or read-only mode disables the
            // button, and only the already-on-this-item case gets a message.
            DisableAssignBarrier = !SelectedInvestigationBarrierId.HasValue || assignedToThis || IsReadOnly; 

            if (DisableAssignBarrier)
            {
                if (assignedToThis)
                {
                    AddBarrierGuidanceString = $"{Resources.InvestigateModule.Investigation.SidGrid.SidGrid.This} {BarrierControlType.ToLower()} {Resources.InvestigateModule.Investigation.SidGrid.SidGrid.IsAlreadyAssignedToThis} {tileType}";
                }
                else
                {
                    AddBarrierGuidanceString = string.Empty;
                }

            }
            else
            {
                AddBarrierGuidanceString = string.Empty;
            }
        }
    }

    /// <summary>
    /// Picks the event or event-data service call from CurrentEvent's runtime type. A null result
    /// returns early, which keeps the selection and raises no BarrierCleared.
    /// </summary>
    private async Task AssignBarrierToInvesigationIEventAsync()
    {
        if (CurrentEvent is InvestigationEventModel)
        {
            var updatedEvent = await investigationBarrierUiService.CreateEventBarrierAssignmentAsync(CurrentEvent.PK, SelectedInvestigationBarrierId.Value);

            if (updatedEvent is null)
            {
                return;
            }

            investigationStateUiService.SetSelectedEvent(updatedEvent);
        }
        else
        {
            var updatedEventData = await investigationBarrierUiService.CreateEventDataBarrierAssignmentAsync(CurrentEvent.PK, SelectedInvestigationBarrierId.Value);

            if (updatedEventData is null)
            {
                return;
            }

            investigationStateUiService.SetSelectedEventData(updatedEventData);
        }

        // Reached only on success: the selection is reset and BarrierCleared is raised with
        // EventArgs.Empty to tell subscribers it was cleared.
        SelectedInvestigationBarrierId = null;
        BarrierCleared?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Follows the assign path: it picks the removal call by item type and returns early on a null
    /// result. Otherwise it publishes the updated item, clears the selection and raises
    /// BarrierCleared.
    /// </summary>
    private async Task RemoveBarrierFromInvesigationIEvent(InvestigationBarrierModel barrier)
    {
        if (CurrentEvent is InvestigationEventModel)
        {
            var updatedEvent = await investigationBarrierUiService.RemoveEventBarrierAssignmentAsync(CurrentEvent.PK, barrier.InvestigationBarrierId);

            if (updatedEvent is null)
            {
                return;
            }

            investigationStateUiService.SetSelectedEvent(updatedEvent);
        }
        else
        {
            var updatedEventData = await investigationBarrierUiService.RemoveEventDataBarrierAssignmentAsync(CurrentEvent.PK, barrier.InvestigationBarrierId);

            if (updatedEventData is null)
            {
                return;
            }

            investigationStateUiService.SetSelectedEventData(updatedEventData);
        }

        SelectedInvestigationBarrierId = null;
        BarrierCleared?.Invoke(this, EventArgs.Empty);
    }

    private async Task<bool> IsInvestigationBarrierAssigned(Guid? investigationBarrierId)
    {
        return await investigationBarrierUiService.IsInvestigationBarrierAssigned(investigationBarrierId);
    }

    /// <summary>
    /// A null barrier list on the item counts as no assigned barriers.
    /// </summary>
    private void UpdateHasAssignedBarriers()
    {
        HasAssignedBarriers = CurrentEvent.InvestigationBarriers?.Any() == true;
    }

    private async void OnNextInvestigation(InvestigationModel investigation)
    {
        // Barriers whose Status is "PEN" are left out of the selectable list.
        InvestigationBarriers = investigation.InvestigationBarriers.Where(x => x.Status != "PEN").ToList();
        BarrierButtonLabel = investigation.BarrierButtonLabel;
        BarrierControlType = investigation.BarrierControlType;

        // The default prompt is the PleaseAssign text, a space, the lower-cased control type and a
        // period, so a control type of "Barrier" gives "<PleaseAssign> barrier.".
        defaultBarrierGuidanceString = Resources.InvestigateModule.Investigation.SidGrid.SidGrid.PleaseAssign +" " + BarrierControlType.ToLower() + ".";
        await ShouldDisableAssignBarrierButton();
    }

    /// <summary>
    /// Replaces the current item and recomputes HasAssignedBarriers; the assign button is not
    /// re-evaluated here.
    /// </summary>
    private void OnNextSelectedEvent(InvestigationEventModel eventModel)
    {
        CurrentEvent = eventModel;
        UpdateHasAssignedBarriers();
    }

    private void OnNextSelectedEventData(InvestigationEventDataModel eventModel)
    {
        CurrentEvent = eventModel;
        UpdateHasAssignedBarriers();
    }
}
