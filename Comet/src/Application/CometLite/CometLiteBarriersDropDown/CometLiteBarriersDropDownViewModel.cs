/*
 * Backs the barrier dropdown for one investigation event. Init subscribes to four service streams:
 * barriers as investigation barriers, investigation barriers, available barriers and the current
 * investigation. It then loads the available barriers. Each pushed list replaces the matching
 * property, and when the available or investigation lists change the available entries already on
 * the investigation are marked Assigned. Adding a barrier either assigns an existing investigation
 * barrier to the event or creates one and then assigns it. All subscriptions are held in
 * subscriptionSink until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.Investigation;
using Comet.Model.InvestigationBarrier;
using Comet.Model.Models.Barrier;
using Comet.Model.Models.InvestigationBarrier;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Model.Interface;

namespace Comet.Application.CometLite.CometLiteBarriersDropDown;

public class
    CometLiteBarriersDropDownViewModel : ViewModelBase, IDisposable
{
    private readonly IInvestigationBarrierUiService investigationBarrierUiService;
    private readonly IInvestigationStateUiService investigationStateUiService;
    /// <summary>
    /// Set in Init; stamped on every barrier created through ConvertBarrierModelToUpdateModel.
    /// </summary>
    private Guid investigationId;

    public IInvestigationEventModel Event { get; set; }
    
    private List<InvestigationBarrierModel> essentialsBarriers;
    
    public List<InvestigationBarrierModel> EssentialsBarriers
    {
        get => essentialsBarriers;
        set => SetValue(ref essentialsBarriers, value);
    }
    
    private List<BarrierDisplayModel> availableBarriers;
    
    public List<BarrierDisplayModel> AvailableBarriers
    {
        get => availableBarriers;
        set => SetValue(ref availableBarriers, value);
    }
    
    private List<InvestigationBarrierModel> investigationBarriers;
    
    public List<InvestigationBarrierModel> InvestigationBarriers
    {
        get => investigationBarriers;
        set => SetValue(ref investigationBarriers, value);
    }

    public BarrierSelectionModel BarrierSelectionModel { get; set; } = new();
    
    private readonly CompositeDisposable subscriptionSink = new();
    
    /// <summary>
    /// The event that every added barrier is assigned to; set in Init.
    /// </summary>
    private Guid eventId;

    private string barrierControlType;

    public string BarrierControlType 
    {
        get => barrierControlType;
        set => SetValue(ref barrierControlType, value);
    }
    
    public CometLiteBarriersDropDownViewModel(IInvestigationBarrierUiService investigationBarrierUiService, 
        IInvestigationStateUiService investigationStateUiService)
    {
        this.investigationBarrierUiService = investigationBarrierUiService;
        this.investigationStateUiService = investigationStateUiService;
    }
    
    #region Methods
    public async void Init(Guid investigationId, Guid investigationEventId)
    {   
        subscriptionSink.Add(investigationBarrierUiService.BarriersAsInvestigationBarrier.Subscribe(OnNextEssentialsBarriers)); 
        subscriptionSink.Add(investigationBarrierUiService.InvestigationBarriers.Subscribe(OnNextInvestigationBarriers)); 
        subscriptionSink.Add(investigationBarrierUiService.AvailableBarriers.Subscribe(OnNextAvailableBarriers));
        subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
        eventId = investigationEventId;
        this.investigationId = investigationId;
        
        // Only the available barriers are loaded here; investigation barriers arrive through the
        // shared InvestigationBarriers stream whenever the service publishes them.
        await investigationBarrierUiService.LoadAvailableBarriersAsync();
    }
    
    private void OnNextInvestigation(InvestigationModel investigation)
    {
        BarrierControlType = investigation.BarrierControlType;
    }
    
    public void OnNextEssentialsBarriers(List<InvestigationBarrierModel> incomingEsentialsBarriers)
    {
        EssentialsBarriers = incomingEsentialsBarriers;
    }
    
    public void OnNextInvestigationBarriers(List<InvestigationBarrierModel> incomingInvestigationBarriers)
    {
        InvestigationBarriers = incomingInvestigationBarriers;
        // Both this handler and OnNextAvailableBarriers run the check, because either list may
        // arrive first and marking needs both.
        CheckIfBarriersAreAlreadyAssigned();
    }
    
    public void OnNextAvailableBarriers(List<BarrierDisplayModel> incomingBarriers)
    {
        AvailableBarriers = incomingBarriers;
        CheckIfBarriersAreAlreadyAssigned();
    }

 
    public async Task AddBarrierToInvestigationAsync(BarrierDisplayModel barrier)
    {
        // A barrier already on the investigation is not created again; it is only assigned to
        // this event.
        var recordedBarrier = InvestigationBarriers?.Find(x => x.BarrierId == barrier.BarrierId);
        // Example: if barrier X is already on the investigation, only an event assignment for its
        // existing InvestigationBarrierId is made. Otherwise a new investigation barrier is
        // created for X first.
        if (recordedBarrier == null)
        {
            var barrierToAdd = ConvertBarrierModelToUpdateModel(barrier);
            // The event id is stored on the creation model itself and also used again below for
            // the assignment.
            barrierToAdd.InvestigationEventId = eventId;
            
            var newBarrier = await investigationBarrierUiService.CreateInvestigationBarrierAsync(barrierToAdd);
            // If the service returns null, no assignment is made and nothing is reported to the
            // caller.
            if (newBarrier != null)
            {
                await investigationBarrierUiService.CreateEventBarrierAssignmentAsync(eventId, newBarrier.InvestigationBarrierId);
            }
        }
        else
        {
            await investigationBarrierUiService.CreateEventBarrierAssignmentAsync(eventId, recordedBarrier.InvestigationBarrierId);
        }
    }

    /// <summary>
    /// New investigation barriers always start with status "PEN" and take the name, id and
    /// reference of the selected display model.
    /// </summary>
    public InvestigationBarrierUpdateModel ConvertBarrierModelToUpdateModel(BarrierDisplayModel barrier)
    {
        return new InvestigationBarrierUpdateModel()
        {
            InvestigationId = investigationId,
            Barrier = barrier.Name,
            BarrierId = barrier.BarrierId,
            Reference = barrier.Reference,
            Status = "PEN"
        };
    }

    /// <summary>
    /// Marking only ever sets Assigned to true on the AvailableBarriers items in place and never
    /// clears it. Example: available A, B and C, with the investigation holding only B, marks B
    /// alone. If B later leaves the investigation, it stays marked until a new available list
    /// replaces these objects.
    /// </summary>
    public void CheckIfBarriersAreAlreadyAssigned()
    {

        // If either list is null or empty, nothing is marked.
        if (AvailableBarriers?.Any() == true && InvestigationBarriers?.Any() == true)
        {
            foreach (var barrier in AvailableBarriers)
            {
                if (InvestigationBarriers.Exists(x => x.BarrierId == barrier.BarrierId))
                {
                    barrier.Assigned = true;
                }
            }
        }
    }
    #endregion Methods

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }
}
