/*
 * Combines ICometModalUiService with IUiService and adds one async call that shows an assign-user
 * modal for an investigation table row.
 */
using System.Threading.Tasks;
using Comet.Services.Interface;
using Comet.Model.Investigation;
using Comet.Shared.Abstractions;

namespace Comet.Application.Dashboard.Services.Interface
{
    public interface IDashboardModalUiService : ICometModalUiService, IUiService
    {
        Task ShowAssignUserModal(InvestigationTableRowModel investigation);
    }
}
