using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.Group;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Interface of Group Ui Service
    /// </summary>
    public interface IGroupUiService : IUiService
    {
        /// <summary>
        /// Gets Groups Values
        /// </summary>
        IObservable<List<GroupModel>> Groups { get; }

        /// <summary>
        /// Loads Groups
        /// </summary>
        Task LoadGroups();

        /// <summary>
        /// Creates Group
        /// </summary>
        /// <param name="Group"></param>
        /// <returns></returns>
        Task CreateGroup(GroupUpdateModel Group);

        /// <summary>
        /// Updates Group
        /// </summary>
        /// <param name="GroupId"></param>
        /// <param name="Group"></param>
        /// <returns></returns>
        Task UpdateGroup(Guid GroupId, GroupUpdateModel Group);

        /// <summary>
        /// Gets Group By Id
        /// </summary>
        /// <param name="GroupId"></param>
        /// <returns></returns>
        Task<GroupUpdateModel> GetGroupById(Guid GroupId);

        /// <summary>
        /// Deletes Group
        /// </summary>
        /// <param name="GroupId"></param>
        /// <returns></returns>
        Task DeleteGroup(Guid GroupId);
    }
}
