using System.Collections.Generic;
using Comet.Model.Hazard;
using Comet.Model.InvestigationBarrier;
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationEventData;
using Comet.Model.InvestigationHazard;
using Comet.Model.InvestigationTarget;
using Comet.Model.Models.Barrier;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Client-side contract for barriers, hazards and targets. Barrier models are organisation-wide
    /// lookups, while investigation barrier models are the per-investigation links. Keep the two
    /// apart, because their ids are not interchangeable.
    /// </summary>
    public interface IInvestigationBarrierUiService : IUiService
    {
        /// <summary>
        /// Used for Barrier Admin Modal
        /// Basically a dictionary where key is value and value is a more readable full string of display text
        /// </summary>
        IObservable<List<BarrierDisplayModel>> AvailableBarriers { get; }
        /// <summary>
        /// Barriers shaped as InvestigationBarrierModel for lookup use. Their
        /// InvestigationBarrierId is not populated, so never use these items for delete, update or
        /// assignment calls.
        /// </summary>
        IObservable<List<InvestigationBarrierModel>> BarriersAsInvestigationBarrier { get; }

        /// <summary>
        /// List of hazards for Hazard Admin Modal
        /// </summary>
        IObservable<List<HazardModel>> Hazards { get; }

        /// <summary>
        /// Barriers of the current Investigation
        /// </summary>
        IObservable<List<InvestigationBarrierModel>> InvestigationBarriers { get; }

        /// <summary>
        /// Hazards of the current Investigation
        /// </summary>
        IObservable<List<InvestigationHazardModel>> InvestigationHazards { get; }

        /// <summary>
        /// Get all InvestigationTargetModel for the current investigation
        /// </summary>
        IObservable<List<InvestigationTargetModel>> InvestigationTargets { get; }

        /// <summary>
        /// Key is value and displays as user facing option
        /// All options are a union of various enums which is why this is loaded from the api
        /// Most of the barrier system is just links to one of these enums
        /// We just need a barrier to exist and link it to our event data
        /// InvestigationTarget object uses the value int nullable value as the id
        /// </summary>
        IObservable<Dictionary<string, string>> Targets { get; }

        /// <summary>
        /// Creates a new barrier
        /// </summary>
        /// <param name="updateModel"></param>
        Task CreateBarrier(BarrierUpdateModel updateModel);

        /// <summary>
        /// Creates the event/barrier assignment
        /// We refetch the newEventModel and update it
        /// Returns updated event which currently isn't used so better to just refetch from other source
        /// </summary>
        /// <param name="investigationEventId"></param>
        /// <param name="investigationBarrierId"></param>
        /// <returns></returns>
        Task<InvestigationEventModel> CreateEventBarrierAssignmentAsync(Guid investigationEventId, Guid investigationBarrierId);

        /// <summary>
        /// Creates the event data/barrier assignment
        /// We refetch the newEventDataModel and update it
        /// Returns updated event which currently isn't used so better to just refetch from other source
        /// </summary>
        /// <param name="investigationEventDataId"></param>
        /// <param name="investigationBarrierId"></param>
        /// <returns></returns>
        Task<InvestigationEventDataModel> CreateEventDataBarrierAssignmentAsync(Guid investigationEventDataId, Guid investigationBarrierId);

        /// <summary>
        /// Creates an investigation barrier for the investigation
        /// Refetch Data back from investigation service and also updates barrier live lookup list
        /// Returns the newly created entity in db added to the investigation
        /// </summary>
        /// <param name="barrierUpdateModel"></param>
        /// <returns></returns>
        Task<InvestigationBarrierModel> CreateInvestigationBarrierAsync(InvestigationBarrierUpdateModel barrierUpdateModel);

        /// <summary>
        /// Deletes a barrier by client barrier id
        /// </summary>
        /// <param name="clientBarrierId"></param>
        Task DeleteBarrierAsync(Guid clientBarrierId);

        /// <summary>
        /// Deletes a barrier by investigation barrier id
        /// </summary>
        /// <param name="barrierId"></param>
        /// <returns></returns>
        Task DeleteInvestigationBarrierAsync(Guid barrierId, Guid investigationId);

        /// <summary>
        /// Fetches one investigation barrier by its investigation barrier id, not by the client
        /// barrier id used by DeleteBarrierAsync and UpdateBarrier.
        /// </summary>
        Task<InvestigationBarrierModel> GetInvestigationBarrierAsync(Guid investigationBarrierId);

        /// <summary>
        /// Loads all barriers available to the investigation
        /// We only care about barrier models here not investigation barrier models
        /// This returns Name and full name which is what is required for Barrier Admin Modal
        /// </summary>
        Task LoadAvailableBarriersAsync();

        /// <summary>
        /// Loads a list but as InvestigationBarrierModel to avoid performance penalty
        /// of converting to InvestigationBarrierModel just to get value from title.
        /// Was Having to use a live lookup due to performance issues when working with 50 items.
        /// NOTE: InvestigationBarrierId is NOT populated in the model returned here
        /// </summary>
        Task LoadBarriersAsInvestigationBarriers();

        /// <summary>
        /// Loads all hazards available to the investigation
        /// We only care about Hazard models here not investigation Hazard models
        /// </summary>
        Task LoadHazardsAsync();

        /// <summary>
        /// Loads all barrier models assigned to the requested investigation
        /// </summary>
        /// <param name="investigationId"></param>
        Task LoadInvestigationBarriersAsync(Guid investigationId);

        /// <summary>
        /// Loads all hazard models assigned to the requested investigation
        /// </summary>
        /// <param name="investigationId"></param>
        Task LoadInvestigationHazardsAsync(Guid investigationId);

        /// <summary>
        /// Loads all target models assigned to the requested investigation
        /// </summary>
        /// <param name="investigationId"></param>
        Task LoadInvestigationTargetsAsync(Guid investigationId);

        /// <summary>
        /// Gets all selectable targets for the current investigation type
        /// We grab all equipment, process, people and enterprise combined into one dictionary
        /// key is the int backing value of the enum
        /// value is the display string / label
        /// </summary>
        /// <param name="investigationType"></param>
        void LoadTargetsForInvestigationType(string investigationType);

        /// <summary>
        /// Removes the event/barrier assignment
        /// Returns updated event which currently isn't used so better to just refetch from other source
        /// </summary>
        /// <param name="investigationEventId"></param>
        /// <param name="investigationBarrierId"></param>
        /// <returns></returns>
        Task<InvestigationEventModel> RemoveEventBarrierAssignmentAsync(Guid investigationEventId, Guid investigationBarrierId);

        /// <summary>
        /// Removes the event data/barrier assignment
        /// Returns updated event data which currently isn't used so better to just refetch from other source
        /// </summary>
        /// <param name="investigationEventDataId"></param>
        /// <param name="investigationBarrierId"></param>
        /// <returns></returns>
        Task<InvestigationEventDataModel> RemoveEventDataBarrierAssignmentAsync(Guid investigationEventDataId, Guid investigationBarrierId);

        /// <summary>
        /// Updates a barrier
        /// First Param is the clientBarrierId which we already have since we can't edit without it
        /// Second Param is the barrier we are updating
        /// </summary>
        /// <param name="clientBarrierId"></param>
        /// <param name="updateModel"></param>
        Task UpdateBarrier(Guid clientBarrierId, BarrierUpdateModel updateModel);

        /// <summary>
        /// Updates the investigation barrier
        /// Returns the updated model from the server
        /// </summary>
        /// <returns></returns>
        Task<InvestigationBarrierModel> UpdateInvestigationBarrierAsync(InvestigationBarrierModel investigationBarrierModel);

        /// <summary>
        /// Bulk updates the investigation hazards for the specified investigation
        /// </summary>
        /// <param name="investigationId"></param>
        /// <param name="hazardIds"></param>
        Task UpdateInvestigationHazardsAsync(Guid investigationId, List<Guid> hazardIds);

        /// <summary>
        /// Bulk updates the investigation targets for the specified investigation
        /// </summary>
        /// <param name="investigationId"></param>
        /// <param name="targetIds"></param>
        Task UpdateInvestigationTargetsAsync(Guid investigationId, List<string> targetIds);

        /// <summary>
        /// Reports whether the investigation barrier is linked anywhere. The id is nullable so that
        /// a barrier that was never saved can be passed in; check this before
        /// DeleteInvestigationBarrierAsync when an assigned barrier must not be removed silently.
        /// </summary>
        Task<bool> IsInvestigationBarrierAssigned(Guid? investigationBarrierId);
    }
}
