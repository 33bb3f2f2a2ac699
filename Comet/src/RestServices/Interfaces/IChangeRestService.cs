/*
 * Declares change calls for the usual create, read, update and delete, plus GetEssentialChanges,
 * which takes no arguments and returns a list.
 */
using Comet.Model.Change;

namespace Comet.RestServices.Interfaces;

public interface IChangeRestService
{
    Task DeleteAsync(Guid id);
    Task<List<ChangeModel>> GetAllAsync();
    Task<ChangeUpdateModel> GetByIdAsync(Guid id);
    Task<List<ChangeModel>> GetEssentialChanges();
    Task<ChangeModel> PostAsync(ChangeUpdateModel model);
    Task<ChangeUpdateModel> PutAsync(Guid id, ChangeUpdateModel model);
}
