/*
 * Declares investigation user role management: an observable sequence of role models, a loader
 * that takes no id, and async delete, edit, create and fetch by role id. Edits and creates use
 * InvestigationUserRoleUpdateModel, and the fetch also returns that update model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.InvestigationUserRole;
using Comet.Model.User;
using Comet.Shared.Abstractions;

namespace Comet.Application.Investigation.Services.Interfaces
{
    public interface IInvestigationUserRoleUiService : IUiService
    {
        public IObservable<IEnumerable<InvestigationUserRoleModel>> InvestigationUserRoles { get; }
        public Task LoadInvestigationUserRoles();
        public Task DeleteInvestigationUserRole(Guid investigationUserRoleId);
        public Task EditInvestigationUserRole(Guid investigationUserRoleId, InvestigationUserRoleUpdateModel investigationUserRole);
        public Task CreateInvestigationUserRole(InvestigationUserRoleUpdateModel investigationUserRole);
        public Task<InvestigationUserRoleUpdateModel> GetInvestigationUserRole(Guid investigationUserRoleId);
    }
}
