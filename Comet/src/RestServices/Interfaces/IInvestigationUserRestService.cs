/*
 * Asynchronous contract for the users attached to investigations, with list, fetch, create,
 * update, delete and bulk replace calls.
 */
using Comet.Model.InvestigationUser;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface IInvestigationUserRestService : ITransientService
    {
        Task<IEnumerable<InvestigationUserModel>> GetAllAsync();
        /// <summary>
        /// Unlike the list calls, fetching by id returns the update model rather than the display
        /// model.
        /// </summary>
        Task<InvestigationUserUpdateModel> GetByIdAsync(Guid id);
        Task<List<InvestigationUserModel>> GetByInvestigationIdAsync(Guid investigationId);
        Task<InvestigationUserModel> PostAsync(InvestigationUserCreateModel model);
        Task<InvestigationUserModel> PutAsync(Guid id, InvestigationUserModel model);
        Task DeleteAsync(Guid id);
        /// <summary>
        /// Takes the full member list for one investigation in a single call and returns no result.
        /// </summary>
        Task OverwriteInvestigationMembersAsync(List<InvestigationUserModel> investigationUsers, Guid investigationId);
    }
}
