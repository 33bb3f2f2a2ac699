/*
 * Reads root maps for one investigation in two shapes: a flat list of root map models, and a
 * categorised list of lists of display models. Both methods put the investigation id in the path
 * and return null after logging if the call throws.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.Models.RootMap;
using Comet.Model.RootMap;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class RootMapRestService : RestServiceBase, IRootMapRestService, ITransientService
    {
        #region Fields
        private const string url = "rootmap";
        private readonly IRestService restService;
        #endregion

        #region Constructor
        public RootMapRestService(IRestService restService, ILogger<RootMapRestService> logger) : base(logger)
        {
            this.restService = restService;
        }
        #endregion

        #region Methods
        public async Task<List<RootMapModel>> GetAllAsync(Guid investigationId)
        {
            try
            {
                // Route e.g. rootmap/getall/{investigationId}; the id is a path segment, not a
                // query value.
                return await this.restService.GetAllAsync<RootMapModel>($"{url}/getall/{investigationId}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetAllAsync));
                return null;
            }
        }

        public async Task<List<List<RootMapCategoryDisplayModel>>> GetRootMapsList(Guid investigationId)
        {
            try
            {
                // Fetches the nested list through the single-item call, with the whole
                // List<List<…>> as the result type. The inner grouping is kept as the server sends
                // it.
                return await this.restService.GetByIdAsync<List<List<RootMapCategoryDisplayModel>>>($"{url}/newCategorised/{investigationId}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetRootMapsList));
                return null;
            }
        }
        #endregion
    }
}
