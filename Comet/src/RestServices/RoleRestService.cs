/*
 * Calls the Role endpoints to list, create, update and delete roles through the shared rest
 * client. Failures are logged and mapped to null for model results and to false for the two delete
 * calls. A false from a delete therefore means either that the rest client reported false or that
 * the call threw.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.Models.Role;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class RoleRestService : RestServiceBase, IRoleRestService, ITransientService
    {
        #region Fields
        private readonly IRestService restService;
        /// <summary>
        /// Capitalised route segment used by every method here, e.g. Role/deleteroles.
        /// </summary>
        private const string url = "Role";
        #endregion

        #region Constructor
        public RoleRestService(IRestService restService, ILogger<HazardRestService> logger) : base(logger)
        {
            this.restService = restService;
        }
        #endregion

        #region Methods
        public async Task<List<RoleModel>> GetUserRolesAsync()
        {
            try
            {
                return await this.restService.GetAllAsync<RoleModel>(url);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetUserRolesAsync));
                return null;
            }
        }

        public async Task<RoleModel> UpdateGranularPermissionAsync(Guid roleId, RoleModel updateModel)
        {
            try
            {
                // Puts the whole role model as the body to Role/{roleId}, with the id carried in
                // the path.
                return await this.restService.PutAsync<RoleModel>(url + $"/{roleId}", updateModel);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(UpdateGranularPermissionAsync));
                return null;
            }
        }

        public async Task<RoleModel> CreateRoleAsync(RoleModel createModel)
        {
            try
            {
                return await this.restService.PostAsync<RoleModel>(url, createModel);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(CreateRoleAsync));
                return null;
            }
        }

        public async Task<bool> DeleteRoleAsync(Guid roleId)
        {
            try
            {
                // Passes through the rest client's own success flag; an exception becomes false.
                return await this.restService.DeleteAsync(url, roleId);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(DeleteRoleAsync));
                return false;
            }
        }

        public async Task<bool> DeleteRolesAsync(List<Guid> rolesToDelete)
        {
            try
            {
                // Bulk delete is a post of the id list to Role/deleteroles. Success is judged only
                // by whether the string response is non-null: any returned text gives true, and a
                // null response gives false.
                return await this.restService.PostAsync<string>($"{url}/deleteroles", rolesToDelete) != null;
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(DeleteRolesAsync));
                return false;
            }
        }
        #endregion
    }
}
