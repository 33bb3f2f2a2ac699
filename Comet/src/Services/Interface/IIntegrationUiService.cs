using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.Models.Integration;
using Comet.Model.Models.Paging;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Interface of Integration Ui Service
    /// </summary>
    public interface IIntegrationUiService : IUiService
    {
        /// <summary>
        /// Gets Integration Run Fields
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<List<IntegrationRunModel>> GetIntegrationRunFields(FieldRequestModel request);
        /// <summary>
        /// Gets Integration Runs
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<PagedModel<IntegrationRunModel>> GetIntegrationRuns(PagedRequestModel request);
        /// <summary>
        /// Repeat Integration Runs
        /// </summary>
        /// <param name="integrationRunId"></param>
        /// <returns></returns>
        Task RepeatIntegrationRun(int integrationRunId);
    }
}
