/*
 * Declares investigation event data calls. Besides create, read, update and delete, it has an
 * order update, and barrier and change assignments that are created and removed through assignment
 * models. Each of these returns the updated model.
 */
using Comet.Model.InvestigationEventData;
using Comet.Model.Models.Barrier;
using Comet.Model.Models.Change;

namespace Comet.RestServices.Interfaces;

public interface IInvestigationEventDataRestService
{
    Task<InvestigationEventDataModel> CreateBarrierAssignmentAsync(BarrierAssignmentModel assignmentModel);
    Task<InvestigationEventDataModel> CreateChangeAssignmentAsync(ChangeAssignmentModel assignmentModel);
    /// <summary>
    /// Here delete reports its outcome as a bool.
    /// </summary>
    Task<bool> DeleteAsync(Guid id);
    Task<List<InvestigationEventDataModel>> GetAllAsync();
    /// <summary>
    /// Unlike the latent factor interface, the lookup by event data id returns a list.
    /// </summary>
    Task<List<InvestigationEventDataModel>> GetByEventDataIdAsync(Guid id);
    Task<InvestigationEventDataModel> GetByIdAsync(Guid id);
    Task<InvestigationEventDataModel> PostAsync(InvestigationEventDataCreateModel model);
    Task<InvestigationEventDataModel> PutAsync(Guid id, InvestigationEventDataModel model);
    Task<InvestigationEventDataModel> PutOrderAsync(Guid id, InvestigationEventDataModel model);
    Task<InvestigationEventDataModel> RemoveBarrierAssignmentAsync(BarrierAssignmentModel assignmentModel);
    Task<InvestigationEventDataModel> RemoveChangeAssignmentAsync(ChangeAssignmentModel assignmentModel);
}
