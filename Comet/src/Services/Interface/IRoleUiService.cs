/*
 * Declares role operations for the UI: load, read, create, delete one or several by id, and update
 * a role's granular permissions. The Async members load roles, and LoadUserRoles and
 * LoadCurrentUserRole take ready models instead; both feed the UserRoles and CurrentRoleModel
 * streams.
 */
using Comet.Model.Models.Role;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.Services.Interface
{
    public interface IRoleUiService
    {
        Task LoadUserRolesAsync();
        void LoadUserRoles(List<RoleModel> userRoles);
        void LoadCurrentUserRole(RoleModel userRole);
        Task LoadCurrentUserRoleAsync(Guid? userRoleId);
        Task<List<RoleModel>> GetUserRolesAsync();
        Task UpdateGranularPermissionAsync(Guid roleId, RoleModel updateModel);
        Task CreateRoleAsync(RoleModel createModel);
        Task DeleteRoleAsync(Guid roleId);
        Task DeleteRolesAsync(List<Guid> rolesToBeDeleted);
        IObservable<List<RoleModel>> UserRoles { get; }
        IObservable<RoleModel> CurrentRoleModel { get; }
    }
}
