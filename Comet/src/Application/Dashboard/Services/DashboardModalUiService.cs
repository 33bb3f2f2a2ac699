/*
 * Extends the general modal service with a dashboard dialog that opens AssignUserModal for a
 * single investigation row.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Comet.Application.Dashboard.AssignUser;
using Comet.Application.Dashboard.Services.Interface;
using Comet.DialogSystem;
using Comet.DialogSystem.Services;
using Comet.Model.Investigation;
using Comet.Services;

namespace Comet.Application.Dashboard.Services
{
    public class DashboardModalUiService : CometModalUiService, IDashboardModalUiService
    {
        private readonly IModalDialogService modalService;

        public DashboardModalUiService(IModalDialogService modalService)
            : base(modalService)
        {
            this.modalService = modalService;
        }

        public async Task ShowAssignUserModal(InvestigationTableRowModel investigation)
        {
            // The row is handed to the modal under the key "Investigation".
            var parameters = new ModalDialogParameters { { "Investigation", investigation } };

            // Awaiting DialogResult makes the caller resume only once the dialog closes; the
            // result itself is not used.
            await modalService.Show<AssignUserModal>(parameters).DialogResult;
        }
    }
}
