/*
 * Declares assured action calls: create from an update model, list by finding id, delete by id,
 * rows for the audit dashboard, and the full actions of one audit for the tracker.
 */
using Comet.Model.Action;
using Comet.Model.Models.AssuredAction;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interfaces
{
    public interface IAssuredActionRestService : ITransientService
    {
        Task<AssuredActionModel> PostAsync(AssuredActionUpdateModel model);
        Task<List<AssuredActionModel>> GetByFindingIdAsync(Guid findingId);
        Task DeleteAsync(Guid id);
        Task<List<ActionTableRowModel>> GetForAuditDashboardAsync();
        Task<List<ActionModel>> GetByAuditForTracker(Guid auditId);
    }
}
