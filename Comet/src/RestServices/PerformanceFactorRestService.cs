/*
 * Fetches the performance factor list through the shared REST client, turning any exception into a
 * log entry and a null result.
 */
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;
using PerformanceFactor = Comet.Model.PerformanceFactor;

namespace Comet.RestServices
{
    /// <summary>
    /// Read-only client for performance factors; null on failure.
    /// </summary>
    public class PerformanceFactorRestService : RestServiceBase, IPerformanceFactorRestService, ITransientService
    {
        private readonly IRestService restService;

        private const string url = "performancefactor";
        public PerformanceFactorRestService(IRestService restService, ILogger<PerformanceFactorRestService> logger)
            : base(logger) => this.restService = restService;

        public async Task<List<PerformanceFactor.PerformanceFactorModel>> GetAllAsync()
        {
            try
            {
                // Only the bare route is sent, with no id, paging or query string.
                return await this.restService.GetAllAsync<PerformanceFactor.PerformanceFactorModel>(url);
            }
            catch (System.Exception e)
            {
                // The exception is not rethrown, so callers must check for null to tell a failed
                // request from an empty list.
                this.LogException(e);
                return null;
            }
        }
    }
}
