/*
 * Asynchronous contract for user roles: listing, creating, granular permission updates, and single
 * or bulk deletion.
 */
using Comet.Model.Models.Role;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface IRoleRestService : ITransientService
    {
        Task<List<RoleModel>> GetUserRolesAsync();

        Task<RoleModel> UpdateGranularPermissionAsync(Guid roleId, RoleModel updateModel);

        Task<RoleModel> CreateRoleAsync(RoleModel createModel);

        Task<bool> DeleteRoleAsync(Guid roleId);

        /// <summary>
        /// Takes a list of role ids and, like the single delete, reports the outcome as a bool.
        /// </summary>
        Task<bool> DeleteRolesAsync(List<Guid> rolesToDelete);

    }
}
