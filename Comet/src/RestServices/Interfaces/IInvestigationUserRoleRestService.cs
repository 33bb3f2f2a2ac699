/*
 * Asynchronous contract for the roles a user can hold in an investigation, with list, fetch,
 * create, update and delete calls.
 */
using Comet.Model.InvestigationUserRole;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface IInvestigationUserRoleRestService : ITransientService
    {
        Task<List<InvestigationUserRoleModel>> GetAllAsync();

        /// <summary>
        /// Fetch and update exchange the update model, while only the list and create calls return
        /// InvestigationUserRoleModel.
        /// </summary>
        Task<InvestigationUserRoleUpdateModel> GetByIdAsync(Guid id);

        Task<InvestigationUserRoleModel> PostAsync(InvestigationUserRoleUpdateModel model);

        Task<InvestigationUserRoleUpdateModel> PutAsync(Guid id, InvestigationUserRoleUpdateModel model);

        Task DeleteAsync(Guid id);
    }
}
