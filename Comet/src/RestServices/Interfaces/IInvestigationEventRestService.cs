/*
 * Declares investigation event calls. Besides create, read, update and delete, it has a read by
 * investigation, an order update, an insert relative to an existing event, and barrier and change
 * assignments. Each assignment call returns the updated event model.
 */
using Comet.Model.InvestigationEvent;
using Comet.Model.Models.Barrier;
using Comet.Model.Models.Change;

namespace Comet.RestServices.Interfaces;

public interface IInvestigationEventRestService
{
    Task<InvestigationEventModel> CreateBarrierAssignmentAsync(BarrierAssignmentModel assignmentModel);
    Task<InvestigationEventModel> CreateChangeAssignmentAsync(ChangeAssignmentModel assignmentModel);
    /// <summary>
    /// Delete returns a bool here.
    /// </summary>
    Task<bool> DeleteAsync(Guid id);
    Task<List<InvestigationEventModel>> GetAllAsync();
    Task<InvestigationEventModel> GetByIdAsync(Guid id);
    Task<List<InvestigationEventModel>> GetByInvestigationAsync(Guid id);
    /// <summary>
    /// Takes an existing event's id, a create model and the insertLeft flag, and returns the new
    /// event's model.
    /// </summary>
    Task<InvestigationEventModel> InsertAsync(Guid id, InvestigationEventCreateModel model, bool insertLeft);
    Task<InvestigationEventModel> PostAsync(InvestigationEventCreateModel model);
    Task<InvestigationEventModel> PutAsync(Guid id, InvestigationEventModel model);
    Task<InvestigationEventModel> PutOrderAsync(Guid id, InvestigationEventModel model);
    Task<InvestigationEventModel> RemoveBarrierAssignmentAsync(BarrierAssignmentModel assignmentModel);
    Task<InvestigationEventModel> RemoveChangeAssignmentAsync(ChangeAssignmentModel assignmentModel);
}
