/*
 * Reads user log data: login chart data filtered by a date range, all logs, one log by id, and the
 * logs of one user. Each call is awaited in a try and returns null after logging on failure.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.Report;
using Comet.Model.UserLog;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class UserLogRestService : RestServiceBase, IUserLogRestService, ITransientService
    {
        #region Fields
        private readonly IRestService restService;
        #endregion

        #region Constructor
        public UserLogRestService(IRestService restService, ILogger<UserLogRestService> logger) : base(logger)
        {
            this.restService = restService;
        }
        #endregion

        #region Methods
        public async Task<IEnumerable<LoginChartModel>> GetAllAsync(DateFilterModel model)
        {
            try
            {
                // Sends the filter as a post body to userlog, so the date range travels in the
                // request body rather than the path, and the reply is chart data rather than log
                // entries. The other overload uses the same route with the list call and returns
                // raw logs.
                return await this.restService.PostAsync<IEnumerable<LoginChartModel>>("userlog", model);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetAllAsync));
                return null;
            }
        }

        public async Task<IEnumerable<UserLogModel>> GetAllAsync()
        {
            try
            {
                return await this.restService.GetAllAsync<UserLogModel>("userlog");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetAllAsync));
                return null;
            }
        }

        public async Task<UserLogModel> GetByIdAsync(Guid id)
        {
            try
            {
                return await this.restService.GetByIdAsync<UserLogModel>($"userlog/{id}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetByIdAsync));
                return null;
            }
        }

        public async Task<IEnumerable<UserLogModel>> GetSingleUserLogs(Guid id)
        {
            try
            {
                // The id is a user id, e.g. userlog/user/X. The whole collection comes through the
                // single-item fetch, with IEnumerable as its result type.
                return await this.restService.GetByIdAsync<IEnumerable<UserLogModel>>($"userlog/user/{id}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetSingleUserLogs));
                return null;
            }
        }
        #endregion
    }
}
