/*
 * Reads and writes action log entries through IRestService, with paths written inline rather than
 * kept in a field. Both methods log the exception under their own method name and return null, so
 * a null result is the only failure signal callers get.
 */
using Comet.Model.AuditLog;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Services.Interfaces;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    /// <summary>
    /// Client for the log entries of an action. Failures are logged and reach callers as null.
    /// </summary>
    public class ActionAuditLogRestService : RestServiceBase, IActionAuditLogRestService, ITransientService
    {
        #region Fields
        private readonly IRestService restService;
        #endregion

        #region Constructor
        public ActionAuditLogRestService(IRestService restService, ILogger<ActionAuditLogRestService> logger) : base(logger)
        {
            this.restService = restService;
        }
        #endregion

        #region Methods
        public async Task<List<AuditLogModel>> GetByActionIdAsync(Guid actionEntityId)
        {
            try
            {
                // The "actionauditlog" root serves both this list read and the create in
                // PostAsync; only the verb and the "/action/{id}" suffix differ.
                return await this.restService.GetAllAsync<AuditLogModel>($"actionauditlog/action/{actionEntityId}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetByActionIdAsync));
                return null;
            }
        }

        public async Task<AuditLogModel> PostAsync(AuditLogModel model)
        {
            try
            {
                // Sends the whole model as the body and reads the reply back as AuditLogModel.
                return await this.restService.PostAsync<AuditLogModel>("actionauditlog", model);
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
