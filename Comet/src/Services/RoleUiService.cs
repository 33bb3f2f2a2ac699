/*
 * Keeps a client-side cache of role models and of the selected role, and publishes both through
 * replay subjects. Roles are loaded from the REST service. Create, update and delete calls go to
 * the REST service first, and only a non-null or true result patches the cached list and
 * republishes it. The field currentUserRoleId is shared state: LoadUserRoles uses it to reselect
 * the current role from each new list, and the mutations set or clear it. Methods that await the
 * cached list wait until a list has been published.
 */
using Comet.Model.Models.Role;
using Comet.RestServices.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;



namespace Comet.Services
{
    public class RoleUiService : IRoleUiService, IUiService
    {
        private readonly IRoleRestService roleRestService;
        /// <summary>
        /// A buffer size of 1 replays only the latest list, so FirstAsync below reads the current
        /// cache.
        /// </summary>
        private readonly ReplaySubject<List<RoleModel>> userRolesSubject = new(1);
        private readonly ReplaySubject<RoleModel> currentRoleModelSubject = new(1);
        /// <summary>
        /// Guid.Empty means no role is selected, and LoadUserRoles then skips reselection.
        /// </summary>
        private Guid currentUserRoleId;

        public RoleUiService(IRoleRestService roleRestService)
        {
            this.roleRestService = roleRestService;
        }

        public IObservable<List<RoleModel>> UserRoles => userRolesSubject.AsObservable();

        public IObservable<RoleModel> CurrentRoleModel => currentRoleModelSubject.AsObservable();

        public async Task LoadUserRolesAsync()
        {
            var roleList = await GetUserRolesAsync();
            userRolesSubject.OnNext(roleList);
        }

        public void LoadUserRoles(List<RoleModel> userRoles)
        {
            userRolesSubject.OnNext(userRoles);
            if (currentUserRoleId != Guid.Empty)
            {
                // If the selected role is absent from the new list, this yields null, which clears
                // the id and publishes null.
                var currentRole = userRoles.FirstOrDefault(x => x.RoleId == currentUserRoleId);
                LoadCurrentUserRole(currentRole);
            }
        }

        public void LoadCurrentUserRole(RoleModel userRole)
        {
            // A null role resets the id to Guid.Empty.
            currentUserRoleId = userRole?.RoleId ?? Guid.Empty;
            currentRoleModelSubject.OnNext(userRole);
        }

        public async Task LoadCurrentUserRoleAsync(Guid? userRoleId)
        {
            // A null or empty id does nothing and keeps the current selection.
            if (userRoleId.HasValue && userRoleId != Guid.Empty)
            {
                currentUserRoleId = userRoleId.Value;
                var usersList = await UserRoles.FirstAsync();
                // If no match is found, null is published but the requested id is still kept.
                var currentUserRole = usersList.FirstOrDefault(x => x.RoleId == userRoleId);
                currentRoleModelSubject.OnNext(currentUserRole);
            }
        }

        public async Task<List<RoleModel>> GetUserRolesAsync()
        {
            return await roleRestService.GetUserRolesAsync();
        }

        public async Task UpdateGranularPermissionAsync(Guid roleId, RoleModel updateModel)
        {
            var updateResult = await roleRestService.UpdateGranularPermissionAsync(roleId, updateModel);
            if (updateResult is not null)
            {
                var usersList = await UserRoles.FirstAsync();
                var userIndex = usersList.FindIndex(x => x.RoleId == roleId);
                if (userIndex >= 0)
                {
                    // Replaces the entry in the cached list, and ToList publishes a copy as a new
                    // list reference.
                    usersList[userIndex] = updateResult;
                    LoadUserRoles(usersList.ToList());
                }
            }
        }

        public async Task CreateRoleAsync(RoleModel createModel)
        {
            var resultItem = await roleRestService.CreateRoleAsync(createModel);
            if (resultItem is not null)
            {
                var rolesList = await userRolesSubject.FirstOrDefaultAsync() ?? new List<RoleModel>();
                rolesList.Add(resultItem);
                // Set before LoadUserRoles so that the republish selects the new role as current.
                currentUserRoleId = resultItem.RoleId;
                // Sorted by name, so adding "Beta" to ["Alpha","Gamma"] gives
                // ["Alpha","Beta","Gamma"].
                LoadUserRoles(rolesList.OrderBy(r => r.RoleName).ToList());
            }
        }

        public async Task DeleteRoleAsync(Guid roleId)
        {
            var result = await roleRestService.DeleteRoleAsync(roleId);
            if (result)
            {
                var roleList = await userRolesSubject.FirstOrDefaultAsync() ?? new List<RoleModel>();
                var index = roleList.FindIndex(r => r.RoleId == roleId);
                if (index > -1) roleList.RemoveAt(index);
                // Cleared first so that LoadUserRoles skips reselection, and null is then
                // published as the current role.
                currentUserRoleId = Guid.Empty;
                LoadUserRoles(roleList.ToList());
                LoadCurrentUserRole(null);
            }
        }

        public async Task DeleteRolesAsync(List<Guid> rolesToBeDeleted)
        {
            var result = await roleRestService.DeleteRolesAsync(rolesToBeDeleted);
            if (result)
            {
                var roleList = await userRolesSubject.FirstOrDefaultAsync() ?? new List<RoleModel>();
                // Ids missing from the cache are skipped, and the cache changes only if the batch
                // delete returned true.
                foreach (Guid roleId in rolesToBeDeleted)
                {
                    var index = roleList.FindIndex(r => r.RoleId == roleId);
                    if (index > -1)
                        roleList.RemoveAt(index);
                }

                currentUserRoleId = Guid.Empty;
                LoadUserRoles(roleList.ToList());
                LoadCurrentUserRole(null);
            }
        }
    }
}
