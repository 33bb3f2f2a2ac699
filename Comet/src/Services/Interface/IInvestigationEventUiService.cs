using System.Collections.Generic;
using Comet.Model.InvestigationEvent;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Client-side contract for timeline events. The order is saved explicitly through
    /// UpdateOrderAsync.
    /// </summary>
    public interface IInvestigationEventUiService : IUiService
    {
        /// <summary>
        /// Create a new event
        /// </summary>
        /// <param name="eventModel"></param>
        /// <returns></returns>
        Task<InvestigationEventModel> CreateAsync(InvestigationEventCreateModel eventModel);

        /// <summary>
        /// Delete an event
        /// </summary>
        /// <param name="investigationEventId"></param>
        /// <returns></returns>
        Task DeleteAsync(Guid investigationEventId);

        /// <summary>
        /// Get a specific event with all event data
        /// </summary>
        /// <param name="investigationEventId"></param>
        /// <returns></returns>
        Task<InvestigationEventModel> GetAsync(Guid investigationEventId);

        /// <summary>
        /// Creates an event next to an existing target event. By default it goes to the right of
        /// the target; pass insertLeft as true to place it before the target.
        /// </summary>
        Task<InvestigationEventModel> InsertAsync(Guid targetInvestigationEventId, InvestigationEventCreateModel eventModel, bool insertLeft = false);

        /// <summary>
        /// Save changes to an existing event
        /// </summary>
        /// <param name="eventModel"></param>
        /// <returns></returns>
        Task<bool> SaveAsync(InvestigationEventModel eventModel);

        /// <summary>
        /// Updates the order of the specified InvestigationEventModel's event children, all their event data children and their descendent event data
        /// </summary>
        /// <param name="eventModel"></param>
        /// <returns></returns>
        Task UpdateOrderAsync(List<InvestigationEventModel> eventModel);
    }
}
