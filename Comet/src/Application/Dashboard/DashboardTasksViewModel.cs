/*
 * Forwards dashboard task queries to the investigation task REST service unchanged. One call
 * returns a page of task rows and the other returns a list of rows for a field request. Both
 * return the service's task without awaiting it, so any failure surfaces to whoever awaits the
 * result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.InvestigationTask;
using Comet.Model.Models.Paging;
using Comet.RestServices.Interfaces;
using Comet.Shared.Abstractions;

namespace Comet.Application.Dashboard
{
    public class DashboardTasksViewModel : ViewModelBase
    {
        private readonly IInvestigationTaskRestService taskRestService;

        public DashboardTasksViewModel(IInvestigationTaskRestService taskRestService)
        {
            this.taskRestService = taskRestService;
        }

        /// <summary>
        /// The PagedRequestModel goes to the service as is, and the returned PagedModel carries
        /// whatever paging the service applies.
        /// </summary>
        public Task<PagedModel<InvestigationTaskTableRowModel>> GetPagedResult(PagedRequestModel request)
        {
            return taskRestService.GetForDashboardAsync(request);
        }

        public Task<List<InvestigationTaskTableRowModel>> GetFields(FieldRequestModel request)
        {
            return taskRestService.GetFieldsForDashboardAsync(request);
        }
    }
}
