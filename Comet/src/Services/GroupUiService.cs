/*
 * Keeps the latest group list in a replay subject for UI subscribers and forwards group operations
 * to the group REST service. LoadGroups fetches all groups and publishes them. Create and update
 * reload after their REST call finishes, while reads by id go straight through.
 */
using Comet.Model.Group;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace Comet.Services
{
    public class GroupUiService : IGroupUiService, IUiService
    {
        private readonly IGroupRestService groupRestService;
        private readonly ReplaySubject<List<GroupModel>> groupsSubject = new(1);
        public GroupUiService(IGroupRestService groupRestService)
        {
            this.groupRestService = groupRestService;
        }

        public IObservable<List<GroupModel>> Groups => groupsSubject.AsObservable();

        public async Task LoadGroups()
        {
            var response = await this.groupRestService.GetAllAsync();
            // ToList gives subscribers a List built from the fetched sequence.
            this.groupsSubject.OnNext(response.ToList());
        }

        public async Task CreateGroup(GroupUpdateModel group)
        {
            await this.groupRestService.PostAsync(group);
            await this.LoadGroups();
        }

        public async Task UpdateGroup(Guid groupId, GroupUpdateModel group)
        {
            await this.groupRestService.PutAsync(groupId, group);
            await this.LoadGroups();
        }

        public async Task<GroupUpdateModel> GetGroupById(Guid groupId)
        {
            return await this.groupRestService.GetByIdAsync(groupId);
        }

        /// <summary>
        /// No reload follows the delete, so Groups keeps its previous list, still holding the
        /// removed group, until LoadGroups runs again.
        /// </summary>
        public async Task DeleteGroup(Guid groupId)
        {
            await this.groupRestService.DeleteAsync(groupId);
        }
    }
}
