/*
 * Supplies integration run data to the UI from a REST service, but only while the Integration
 * setting is on; otherwise it returns empty results. Every run that is returned has its Created
 * and Completed times converted to local time by the system clock. GetIntegrationRuns keeps the
 * latest page in a field, and RepeatIntegrationRun patches the matching run in that field in
 * place. RepeatIntegrationRun therefore depends on GetIntegrationRuns having run first, because
 * the field is set only there.
 */
using Comet.Common.Helpers;
using Comet.Common.Settings;
using Comet.Model.Models.Integration;
using Comet.Model.Models.Paging;
using Comet.RestServices.Interfaces;
using Microsoft.Extensions.Options;
using System.Threading.Tasks;
using Comet.Services.Interface;
using System.Collections.Generic;
using Comet.Shared.Abstractions;
using System.Linq;
using System;

namespace Comet.Services
{
    public class IntegrationUiService : IIntegrationUiService, IUiService
    {
        private readonly IIntegrationRestService integrationRestService;
        private readonly IOptions<CometSettings> settings;
        private readonly ISystemClock clock;
        /// <summary>
        /// Same list object as the Items of the last page returned, so changes applied here show up
        /// in what the caller holds. Null until GetIntegrationRuns first runs.
        /// </summary>
        private List<IntegrationRunModel> integrationRuns;

        public IntegrationUiService(
            IIntegrationRestService integrationRestService,
            IOptions<CometSettings> settings,
            ISystemClock clock)
        {
            this.integrationRestService = integrationRestService;
            this.settings = settings;
            this.clock = clock;
        }

        public async Task<PagedModel<IntegrationRunModel>> GetIntegrationRuns(PagedRequestModel request)
        {
            // When the setting is off or the service returns null, the cache is reset to empty and
            // a page with Count 0 is returned.
            if (settings.Value.Integration)
            {
                var paged = await integrationRestService.GetIntegrationRuns(request);
                if (paged is not null)
                {
                    this.integrationRuns = AdjustTimeZones(paged.Items);
                    // AdjustTimeZones returns the same list it was given, so the page and the
                    // cache share one list.
                    paged.Items = integrationRuns;
                    return paged;
                }
            }
            this.integrationRuns = new List<IntegrationRunModel>();
            return new PagedModel<IntegrationRunModel>
            {
                Count = 0,
                Items = new List<IntegrationRunModel>()
            };
        }

        public async Task<List<IntegrationRunModel>> GetIntegrationRunFields(FieldRequestModel request)
        {
            if (!settings.Value.Integration)
            {
                return new List<IntegrationRunModel>();
            }

            var models = await integrationRestService.GetIntegrationRunFields(request);

            // A null result from the service is treated as an empty list.
            return AdjustTimeZones(models ?? new List<IntegrationRunModel>());
        }

        public async Task RepeatIntegrationRun(int integrationRunId)
        {
            // Not gated by the Integration setting. The returned model is applied only to a run
            // with the same id in the cached page; a run outside that page is left unchanged.
            var model = await integrationRestService.RepeatIntegrationRun(integrationRunId);
            if (model is not null)
            {
                integrationRuns.FirstOrDefault(r => r.IntegrationRunId == integrationRunId)?.ApplyChanges(model);
            }
        }


        /// <summary>
        /// Converts the models in place and returns the same list. Passing the same models through
        /// twice would shift their times twice, and Completed is converted only when it has a
        /// value.
        /// </summary>
        private List<IntegrationRunModel> AdjustTimeZones(List<IntegrationRunModel> models)
        {
            foreach (var model in models)
            {
                model.Created = clock.ToLocalTime(model.Created);
                if (model.Completed.HasValue)
                {
                    model.Completed = clock.ToLocalTime(model.Completed.Value);
                }
            }
            return models;
        }
    }

}
