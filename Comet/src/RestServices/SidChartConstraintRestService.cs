/*
 * Handles Sid chart constraints for an investigation: listing them by investigation id, creating
 * one, and deleting one by id. Each operation is one awaited call on the shared rest client.
 * Failures are logged; the list and the create return null, and the delete just completes.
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
    public class SidChartConstraintRestService : RestServiceBase, ISidChartConstraintRestService, ITransientService
    {
        #region Fields
        private readonly IRestService restService;
        #endregion

        #region Constructor
        public SidChartConstraintRestService(IRestService restService, ILogger<SidChartConstraintRestService> logger) : base(logger)
        {
            this.restService = restService;
        }
        #endregion

        #region Methods
        public async Task DeleteAsync(Guid id)
        {
            try
            {
                // A failed delete is only logged, so callers get no signal.
                await this.restService.DeleteAsync($"sidchartconstraint", id);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(DeleteAsync));
            }
        }

        public async Task<List<SidChartConstraintModel>> GetByInvestigationIdAsync(Guid id)
        {
            try
            {
                // The id here is an investigation id, not a constraint id, e.g.
                // sidchartconstraint/byinvestigation/X. The result is the list of constraints the
                // server returns for that investigation.
                return await this.restService.GetAllAsync<SidChartConstraintModel>($"sidchartconstraint/byinvestigation/{id}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetByInvestigationIdAsync));
                return null;
            }
        }

        public async Task<SidChartConstraintModel> PostAsync(SidChartConstraintModel model)
        {
            try
            {
                // Posts the model to the bare route and returns the server's reply as a new model.
                return await this.restService.PostAsync<SidChartConstraintModel>("sidchartconstraint", model);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(PostAsync));
                return null;
            }
        }
        #endregion
    }
}
