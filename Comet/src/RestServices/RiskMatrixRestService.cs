/*
 * Wraps the risk matrix endpoints behind the shared rest client. Each method awaits one call and,
 * on any exception, logs it through the base class and returns a fallback instead of throwing:
 * null for the model calls and false for validation. Callers must therefore check the result.
 */
using System;
using System.Threading.Tasks;
using Comet.Model.RiskMatrix;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class RiskMatrixRestService : RestServiceBase, IRiskMatrixRestService, ITransientService
    {
        #region Fields
        private const string url = "riskmatrix";
        private readonly IRestService restService;
        #endregion

        #region Constructor
        public RiskMatrixRestService(IRestService restService, ILogger<RiskMatrixRestService> logger) : base(logger)
        {
            this.restService = restService;
        }
        #endregion

        #region Methods
        public async Task<RiskMatrixModel> Get()
        {
            try
            {
                return await this.restService.GetAsync<RiskMatrixModel>(url);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(Get));
                return null;
            }
        }

        public async Task<RiskMatrixModel> Update(Guid riskMatrixId, RiskMatrixUpdateModel model)
        {
            try
            {
                // Builds the route from the constant plus the matrix id, e.g.
                // riskmatrix/{riskMatrixId}, sends the update model as the body and returns the
                // model the server replies with.
                return await this.restService.PutAsync<RiskMatrixModel>($"{url}/{riskMatrixId}", model);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(Update));
                return null;
            }
        }

        public async Task<bool> Validate()
        {
            try
            {
                // Uses a literal route equal to the constant plus /validate. A thrown exception
                // also yields false, so a false result cannot tell a failed call apart from a
                // failed validation.
                return await this.restService.GetAsync<bool>("riskmatrix/validate");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(Validate));
                return false;
            }
        }
        #endregion
    }
}
