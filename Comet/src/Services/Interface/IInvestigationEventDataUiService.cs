using System.Collections.Generic;
using Comet.Model.InvestigationEventData;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Client-side contract for the event data rows that sit beneath events on the timeline.
    /// </summary>
    public interface IInvestigationEventDataUiService : IUiService
    {
        /// <summary>
        /// Create a new event data row
        /// </summary>
        /// <param name="eventDataModel"></param>
        /// <returns></returns>
        Task<InvestigationEventDataModel> CreateAsync(InvestigationEventDataCreateModel eventDataModel);

        /// <summary>
        /// Deletes an event data row
        /// </summary>
        /// <param name="investigationEventDataId"></param>
        /// <returns></returns>
        Task DeleteAsync(Guid investigationEventDataId);

        /// <summary>
        /// Get a specific event row with all event data
        /// </summary>
        /// <param name="investigationEventDataId"></param>
        /// <returns></returns>
        Task<InvestigationEventDataModel> GetAsync(Guid investigationEventDataId);

        /// <summary>
        /// Save changes to an existing event data row
        /// </summary>
        /// <param name="eventDataModel"></param>
        /// <returns></returns>
        Task<bool> SaveAsync(InvestigationEventDataModel eventDataModel);

        /// <summary>
        /// Updates the order of the event data children of the specified parent event data and their grandchildren
        /// </summary>
        /// <param name="investigationEventId"></param>
        /// <param name="eventData"></param>
        /// <returns></returns>
        Task UpdateOrderAsync(Guid investigationEventId, List<InvestigationEventDataModel> eventData);
    }
}
