/*
 * Client for Sid chart nodes on literal sidchartnode routes: fetch one by id, list by
 * investigation, create, update and delete. Each method awaits a single rest call inside a try. A
 * thrown exception is logged with the method name and replaced by null, or by a normal return for
 * the delete, so callers must null-check results.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.Models.SidChart;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class SidChartNodeRestService : RestServiceBase, ISidChartNodeRestService, ITransientService
    {
        #region Fields
        private readonly IRestService restService;
        #endregion

        #region Constructor
        public SidChartNodeRestService(IRestService restService, ILogger<SidChartNodeRestService> logger) : base(logger)
        {
            this.restService = restService;
        }
        #endregion

        #region Methods
        public async Task DeleteAsync(Guid id)
        {
            try
            {
                // A failure is logged and swallowed.
                await this.restService.DeleteAsync($"sidchartnode", id);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(DeleteAsync));
            }
        }

        public async Task<SidChartNodeModel> GetByIdAsync(Guid id)
        {
            try
            {
                // Uses the node-id route, e.g. sidchartnode/X, in contrast to the byinvestigation
                // route, which takes an investigation id.
                return await this.restService.GetByIdAsync<SidChartNodeModel>($"sidchartnode/{id}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetByIdAsync));
                return null;
            }
        }

        public async Task<List<SidChartNodeModel>> GetByInvestigationIdAsync(Guid id)
        {
            try
            {
                // Route e.g. sidchartnode/byinvestigation/X, where X is the investigation id.
                return await this.restService.GetAllAsync<SidChartNodeModel>($"sidchartnode/byinvestigation/{id}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetByInvestigationIdAsync));
                return null;
            }
        }

        public async Task<SidChartNodeModel> PostAsync(SidChartNodeModel model)
        {
            try
            {
                // Posts to the bare route and returns the node the server sends back.
                return await this.restService.PostAsync<SidChartNodeModel>("sidchartnode", model);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(PostAsync));
                return null;
            }
        }

        public async Task<SidChartNodeModel> PutAsync(Guid id, SidChartNodeModel model)
        {
            try
            {
                // Reassigning the parameter leaves the caller's object untouched. The updated node
                // is only available through the return value, which is null on failure.
                model = await this.restService.PutAsync<SidChartNodeModel>($"sidchartnode/{id}", model);

                return model;
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(PutAsync));
                return null;
            }
        }
        #endregion
    }
}
