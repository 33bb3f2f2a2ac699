/*
 * Fetches suggested actions for one root cause of one investigation from the SuggestedAction
 * route, returning null after logging if the call throws.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.Models.SuggestedAction;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class SuggestedActionRestService : RestServiceBase, ISuggestedActionRestService, ITransientService
    {
        #region Fields
        private const string url = "SuggestedAction";
        private readonly IRestService restService;
        #endregion

        #region Constructor
        public SuggestedActionRestService(IRestService restService, ILogger<SuggestedActionRestService> logger) : base(logger)
        {
            this.restService = restService;
        }
        #endregion

        #region Methods
        public async Task<List<SuggestedActionModel>> GetByRootCause(Guid investigationId, string rootCause)
        {
            try
            {
                // Both values become path segments, and the root cause string is placed as given.
                // For example, investigation X with cause Training gives
                // SuggestedAction/GetByRootCause/X/Training, and any slash in the string adds
                // further segments.
                return await this.restService.GetAllAsync<SuggestedActionModel>($"{url}/GetByRootCause/{investigationId}/{rootCause}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetByRootCause));
                return null;
            }
        }
        #endregion
    }
}
