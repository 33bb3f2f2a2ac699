/*
 * Fetches one investigation's list of ExtensionInvestigationModel from the
 * "extensioninvestigation/available" route through the injected IRestService, which is held in a
 * readonly field. Any failure is logged under GetAllAvailableAsync and returned as null.
 */
using Comet.Model.ExtensionInvestigation;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class ExtensionInvestigationRestService : RestServiceBase, IExtensionInvestigationRestService, ITransientService
    {
        #region Fields
        private readonly IRestService restService;
        #endregion

        #region Constructor
        public ExtensionInvestigationRestService(IRestService restService, ILogger<ExtensionInvestigationRestService> logger) : base(logger)
        {
            this.restService = restService;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The extensions that can be used on the investigation.
        /// </summary>
        public async Task<List<ExtensionInvestigationModel>> GetAllAvailableAsync(Guid investigationId)
        {
            try
            {
                // The investigation id is the final path segment. The list arrives as GetAllAsync
                // returns it, with no filtering or sorting in this class.
                return await this.restService.GetAllAsync<ExtensionInvestigationModel>($"extensioninvestigation/available/{investigationId}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetAllAvailableAsync));
                // Null is the only failure signal, so callers must check for it before iterating.
                return null;
            }
        }
        #endregion
    }
}
