/*
 * Keeps the state of the investigation events list in line with the shared investigation state
 * service. Init subscribes to its evidence count, evidence mode, selected event and selected event
 * data streams, and each value is copied into a property here. While evidence mode is on,
 * CheckEvidence sets or clears IsSelectedEvidence on every event and every event data entry, and
 * registers the selected ids with the state service. ApplyEvidence saves the selection and turns
 * evidence mode off. The drag-reorder handlers send the new Order lists to the event and event
 * data services.
 */
using System;
using System.Reactive;
using System.Threading.Tasks;
using BlazorSortableJS.Components;
using Comet.Application.Investigation.Services;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Application.ViewModels;
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationEventData;
using Comet.Services.Interface;

namespace Comet.Application.Investigation.InvestigationEvents;

public class InvestigationEventsViewModel : InvestigationEventsViewModelBase
{
    #region Private Properties

    private readonly IInvestigationEventDataUiService eventDataUiService;
    private readonly IInvestigationEventUiService eventUiService;

    #endregion

    #region Construction and Destruction

    public InvestigationEventsViewModel(
        IInvestigationEventUiService eventUiService,
        IInvestigationEventDataUiService eventDataUiService,
        IInvestigationStateUiService investigationStateUiService)
        : base(investigationStateUiService, eventUiService, eventDataUiService)
    {
        this.eventUiService = eventUiService;
        this.eventDataUiService = eventDataUiService;
        
        // The names not declared in this class, such as Event and Events, come from the base
        // class. EventData, EvidenceCount and EvidenceMode are declared below and set through
        // SetValue.
        EnableChangeTracking("Event", "Events", "IsClosed", "IsArchived", "IsDeleted", "IsCometLite", "EventData", "EvidenceCount", "EvidenceMode");
    }

    #endregion

    #region View Model Properties

    public InvestigationEventDataModel EventData
    {
        get => eventData;
        set => SetValue(ref eventData, value);
    }

    public int EvidenceCount
    {
        get => evidenceCount;
        set => SetValue(ref evidenceCount, value);
    }

    public bool EvidenceMode
    {
        get => evidenceMode;
        set => SetValue(ref evidenceMode, value);
    }
    /// <summary>
    /// Unlike the properties above, this setter does not go through SetValue.
    /// </summary>
    public bool IsDragging { get; set; }

    #endregion

    #region Fields

    private InvestigationEventDataModel eventData;

    private int evidenceCount;

    private bool evidenceMode;

    #endregion

    #region Methods and Functions

    /// <summary>
    /// Saves only one item: the selected Event if there is one, otherwise EventData. It then turns
    /// evidence mode off through the state service, and that change returns here through the
    /// IsEvidenceMode subscription.
    /// </summary>
    public async Task ApplyEvidence()
    {
        InvestigationStateUiService.ApplyEvidence();
        if (Event is not null)
        {
            await eventUiService.SaveAsync(Event);
        }
        else
        {
            await eventDataUiService.SaveAsync(EventData);
        }

        SetEvidenceModeOff();
    }

    public void CheckEvidence()
    {
        // Turning the mode off does not clear the markers; they keep their last values.
        if (!EvidenceMode)
        {
            return;
        }

        // Only a factor with an evidence list marks items; otherwise this pass makes no changes.
        if (EventData is { IsCometFactor: true, EvidenceIds: not null })
        {
            foreach (var ev in Events)
            {
                if (EventData.EvidenceIds.Contains(ev.InvestigationEventId))
                {
                    ev.IsSelectedEvidence = true;
                    InvestigationStateUiService.AddEvidence(ev.InvestigationEventId);
                }
                else
                {
                    ev.IsSelectedEvidence = false;
                }

                // Event data ids are checked against the same EvidenceIds set as the event ids.
                foreach (var eData in ev.InvestigationEventDatas)
                {
                    if (EventData.EvidenceIds.Contains(eData.InvestigationEventDataId))
                    {
                        eData.IsSelectedEvidence = true;
                        InvestigationStateUiService.AddEvidence(eData.InvestigationEventDataId);
                    }
                    else
                    {
                        eData.IsSelectedEvidence = false;
                    }
                }
            }
        }

        // This pass runs after the EventData pass, so its flags overwrite that pass's flags, but
        // the AddEvidence calls from both passes stay. For example, with EventData {A} and Event
        // {B}, A ends up false and B true, yet both A and B were added.
        if (Event is { IsCometFactor: true, EvidenceIds: not null })
        {
            foreach (var ev in Events)
            {
                if (Event.EvidenceIds.Contains(ev.InvestigationEventId))
                {
                    ev.IsSelectedEvidence = true;
                    InvestigationStateUiService.AddEvidence(ev.InvestigationEventId);
                }
                else
                {
                    ev.IsSelectedEvidence = false;
                }

                foreach (var eData in ev.InvestigationEventDatas)
                {
                    if (Event.EvidenceIds.Contains(eData.InvestigationEventDataId))
                    {
                        eData.IsSelectedEvidence = true;
                        InvestigationStateUiService.AddEvidence(eData.InvestigationEventDataId);
                    }
                    else
                    {
                        eData.IsSelectedEvidence = false;
                    }
                }
            }
        }
    }

    public override void Init(Guid investigationId)
    {
        base.Init(investigationId);
        // The subscriptions go into SubscriptionSink, which presumably ties their lifetime to the
        // base view model.
        SubscriptionSink.Add(InvestigationStateUiService.EvidenceCount.Subscribe(OnNextEvidenceCount));
        SubscriptionSink.Add(InvestigationStateUiService.IsEvidenceMode.Subscribe(OnNextEvidenceMode));
        SubscriptionSink.Add(InvestigationStateUiService.SelectedEvent.Subscribe(OnNextSelectedEvent));
        SubscriptionSink.Add(InvestigationStateUiService.SelectedEventData.Subscribe(OnNextSelectedEventData));
        // This runs once after subscribing, so the markers match whatever mode and selection
        // values are held at this point.
        CheckEvidence();
    }

    public void SetEvidenceModeOff()
    {
        InvestigationStateUiService.SetEvidenceMode(false);
    }

    public async Task UpdateEventDataOrder(SortableEvent<InvestigationEventDataModel> e)
    {
        var newOrder = await e.Sender.GetOrderListAsync(nameof(InvestigationEventDataModel.Order));
        // The sortable container's id is one prefix character followed by the event's Guid.
        // Guid.Parse throws a FormatException if the remainder is not a Guid.
        var eventId = Guid.Parse(e.Sender.Id.Substring(1));
        await eventDataUiService.UpdateOrderAsync(eventId, newOrder);
    }

    public async Task UpdateEventsOrder(SortableEvent<InvestigationEventModel> e)
    {
        var newOrder = await e.Sender.GetOrderListAsync(nameof(InvestigationEventModel.Order));
        // The event order is saved without a parent id, unlike the event data order, which is
        // saved per event.
        await eventUiService.UpdateOrderAsync(newOrder);
    }

    #endregion

    #region Private Methods

    private void OnNextEvidenceCount(int count)
    {
        EvidenceCount = count;
    }

    private void OnNextEvidenceMode(bool isEvidenceMode)
    {
        EvidenceMode = isEvidenceMode;
        // Recomputes the markers whenever the mode changes. When the mode turns off, CheckEvidence
        // returns at once.
        CheckEvidence();
    }

    private void OnNextSelectedEvent(InvestigationEventModel investigationEventModel)
    {
        Event = investigationEventModel;
    }

    private void OnNextSelectedEventData(InvestigationEventDataModel investigationEventDataModel)
    {
        EventData = investigationEventDataModel;
    }

    #endregion
}
