/*
 * Declares integration run calls: a paged list, a query by fields, and a repeat of one run. The
 * repeat addresses the run by an int id, not a Guid.
 */
using Comet.Model.Models.Integration;
using Comet.Model.Models.Paging;

namespace Comet.RestServices.Interfaces
{
    public interface IIntegrationRestService
    {
        Task<PagedModel<IntegrationRunModel>> GetIntegrationRuns(PagedRequestModel request);
        Task<List<IntegrationRunModel>> GetIntegrationRunFields(FieldRequestModel request);
        Task<IntegrationRunModel> RepeatIntegrationRun(int runId);
    }
}
