using System.Collections.Generic;
using Comet.Model.Change;
using Comet.Model.InvestigationChange;
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationEventData;
using Comet.Model.Models.InvestigationChange;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Client-side contract for investigation changes and their links to events and event data.
    /// Assignment methods return the updated event, but callers are expected to refetch from the
    /// owning service instead.
    /// </summary>
    public interface IInvestigationChangeUiService : IUiService
    {
        /// <summary>
        /// Change field lookup data used by Admin Modal
        /// </summary>
        IObservable<List<ChangeModel>> Changes { get; }

        /// <summary>
        /// Essential factors change detected specific changes for this investigation type
        /// </summary>
        IObservable<List<InvestigationChangeModel>> EssentialsChanges { get; }

        /// <summary>
        /// List of changes for the current investigation
        /// </summary>
        IObservable<List<InvestigationChangeModel>> InvestigationChanges { get; }

        /// <summary>
        /// Creates the event/change assignment
        /// We refetch the newEventModel and update it
        /// Returns updated event which currently isn't used so better to just refetch from other source
        /// </summary>
        /// <param name="investigationEventId"></param>
        /// <param name="investigationChangeId"></param>
        /// <returns></returns>
        Task<InvestigationEventModel> CreateEventChangeAssignmentAsync(Guid investigationEventId, Guid investigationChangeId);

        /// <summary>
        /// Creates the event data change assignment
        /// We refetch the newEventDataModel and update it
        /// Returns updated event data which currently isn't used so better to just refetch from other source
        /// </summary>
        /// <param name="investigationEventDataId"></param>
        /// <param name="investigationChangeId"></param>
        /// <returns></returns>
        Task<InvestigationEventDataModel> CreateEventDataChangeAssignmentAsync(Guid investigationEventDataId, Guid investigationChangeId);

        /// <summary>
        /// Creates an investigation change for the investigation
        /// </summary>
        /// <param name="change"></param>
        /// <returns></returns>
        Task<InvestigationChangeModel> CreateInvestigationChangeAsync(InvestigationChangeUpdateModel change);

        /// <summary>
        /// Deletes a change by investigation change id
        /// </summary>
        /// <param name="changeId"></param>
        Task DeleteInvestigationChangeAsync(Guid changeId, Guid investigationId);

        /// <summary>
        /// Gets an investigation change by the provided ID
        /// </summary>
        /// <param name="investigationChangeId"></param>
        Task<InvestigationChangeModel> GetInvestigationChangeAsync(Guid investigationChangeId);

        /// <summary>
        /// Loads list of changes which is used in admin modal
        /// </summary>
        Task LoadChangesAsync();

        /// <summary>
        /// Grabs all essential changes detected for current investigation
        /// </summary>
        /// <param name="investigationId"></param>
        /// <returns></returns>
        Task LoadEssentialsChangesAsync(Guid investigationId);

        /// <summary>
        /// Loads the changes of the given investigation
        /// </summary>
        /// <param name="investigationId"></param>
        Task LoadInvestigationChangesAsync(Guid investigationId);

        /// <summary>
        /// Removes the event/change assignment
        /// We refetch the newEventModel and update it
        /// Returns updated event which currently isn't used so better to just refetch from other source
        /// </summary>
        /// <param name="investigationEventId"></param>
        /// <param name="investigationChangeId"></param>
        /// <returns></returns>
        Task<InvestigationEventModel> RemoveEventChangeAssignmentAsync(Guid investigationEventId, Guid investigationChangeId);

        /// <summary>
        /// Removes the event data change assignment
        /// We refetch the newEventDataoModel and update it
        /// Returns updated event which currently isn't used so better to just refetch from other source
        /// </summary>
        /// <param name="investigationEventDataId"></param>
        /// <param name="investigationChangeId"></param>
        /// <returns></returns>
        Task<InvestigationEventDataModel> RemoveEventDataChangeAssignmentAsync(Guid investigationEventDataId, Guid investigationChangeId);

        /// <summary>
        /// Updates an investigation change
        /// </summary>
        /// <param name="change"></param>
        /// <returns></returns>
        Task<InvestigationChangeModel> UpdateInvestigationChangeAsync(InvestigationChangeModel change);

        /// <summary>
        /// Updates the description for an investigation change and returns the updated description
        /// </summary>
        /// <param name="changeDescriptionUpdateModel"></param>
        Task<InvestigationChangeModel> UpdateInvestigationChangeDescriptionAsync(InvestigationChangeDescriptionUpdateModel changeDescriptionUpdateModel);

        /// <summary>
        /// Reports whether the investigation change is linked to an event or event data. The id is
        /// nullable to allow unsaved changes to be checked before deletion.
        /// </summary>
        Task<bool> IsInvestigationChangeAssigned(Guid? investigationChangeId);
    }
}
