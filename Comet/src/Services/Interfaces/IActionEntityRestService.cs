/*
 * Declares action calls: table rows, one action by id, create, update by id with an update model
 * or from a whole model, and reopening an action.
 */
using Comet.Model.Action;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interfaces
{
    public interface IActionEntityRestService : ITransientService
    {
        Task<List<ActionTableRowModel>> GetAllAsync();
        Task<ActionModel> GetByIdAsync(Guid id);
        Task<ActionModel> PostAsync(ActionUpdateModel model);
        Task<ActionModel> PutAsync(Guid id, ActionUpdateModel model);
        Task<ActionModel> PutAsync(ActionModel model);
        Task ReOpenAction(Guid id);
    }
}
