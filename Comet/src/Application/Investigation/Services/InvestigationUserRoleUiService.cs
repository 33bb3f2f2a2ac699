/*
 * Keeps the list of investigation user roles as a stream that UI code can subscribe to. Every
 * create, edit or delete awaits the REST call and then reloads the whole list, so subscribers get
 * the server's current state rather than a locally patched copy.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.InvestigationUserRole;
using Comet.RestServices.Interfaces;
using Comet.Shared.Abstractions;

namespace Comet.Application.Investigation.Services
{
    public class InvestigationUserRoleUiService : IInvestigationUserRoleUiService, IUiService
    {

        private readonly IInvestigationUserRoleRestService investigationUserRoleRestService;

        /// <summary>
        /// Buffer size 1 keeps only the latest list, so a late subscriber at once receives the most
        /// recent load; nothing is emitted before the first load.
        /// </summary>
        private readonly ReplaySubject<IEnumerable<InvestigationUserRoleModel>> investigationUserRolesSubject = new ReplaySubject<IEnumerable<InvestigationUserRoleModel>>(1);
        /// <summary>
        /// AsObservable hides the subject, so callers can read the stream but cannot push values
        /// into it.
        /// </summary>
        public IObservable<IEnumerable<InvestigationUserRoleModel>> InvestigationUserRoles => investigationUserRolesSubject.AsObservable();



        public InvestigationUserRoleUiService(IInvestigationUserRoleRestService investigationUserRoleRestService)
        {
            this.investigationUserRoleRestService = investigationUserRoleRestService;
        }

        public async Task LoadInvestigationUserRoles()
        {
            var userRoles = await investigationUserRoleRestService.GetAllAsync();
            investigationUserRolesSubject.OnNext(userRoles);
        }

        public async Task DeleteInvestigationUserRole(Guid investigationUserRoleId)
        {
            await investigationUserRoleRestService.DeleteAsync(investigationUserRoleId);
            // If the delete throws, this reload is skipped and subscribers keep the previous list.
            await LoadInvestigationUserRoles();
        }
        public async Task EditInvestigationUserRole(Guid investigationUserRoleId, InvestigationUserRoleUpdateModel investigationUserRole)
        {
            await investigationUserRoleRestService.PutAsync(investigationUserRoleId, investigationUserRole);
            await LoadInvestigationUserRoles();
        }
        public async Task CreateInvestigationUserRole(InvestigationUserRoleUpdateModel investigationUserRole)
        {
            await investigationUserRoleRestService.PostAsync(investigationUserRole);
            await LoadInvestigationUserRoles();
        }
        /// <summary>
        /// Reads one role straight from REST; the cached stream is neither used nor updated.
        /// </summary>
        public async Task<InvestigationUserRoleUpdateModel> GetInvestigationUserRole(Guid investigationUserRoleId)
        {
            return await investigationUserRoleRestService.GetByIdAsync(investigationUserRoleId);
        }
    }
}
