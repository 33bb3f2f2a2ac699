/*
 * Loads every extension from the "extension" route through the injected IRestService and returns
 * them as ExtensionModel items. A thrown exception is logged under GetAllAsync and the caller
 * receives null, so the result must be null-checked before use.
 */
using Comet.Model.Extension;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class ExtensionRestService : RestServiceBase, IExtensionRestService, ITransientService
    {
        #region Fields
        private readonly IRestService restService;
        #endregion

        #region Constructor
        public ExtensionRestService(IRestService restService, ILogger<ExtensionRestService> logger) : base(logger)
        {
            this.restService = restService;
        }
        #endregion

        #region Methods
        public async Task<List<ExtensionModel>> GetAllAsync()
        {
            try
            {
                // A plain route with no id or filter, so each call requests the full set.
                return await this.restService.GetAllAsync<ExtensionModel>("extension");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetAllAsync));
                return null;
            }
        }
        #endregion
    }
}
