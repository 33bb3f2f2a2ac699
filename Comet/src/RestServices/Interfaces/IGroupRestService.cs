/*
 * Declares the group calls that GroupRestService implements. There, any failure comes back as
 * null, and delete reports no outcome.
 */
using Comet.Model.Group;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces
{
    public interface IGroupRestService : ITransientService
    {
        Task<List<GroupModel>> GetAllAsync();
        Task<GroupUpdateModel> GetByIdAsync(Guid id);
        Task<GroupModel> PostAsync(GroupUpdateModel model);
        Task<GroupModel> PutAsync(Guid id, GroupUpdateModel model);
        Task DeleteAsync(Guid id);
    }
}
