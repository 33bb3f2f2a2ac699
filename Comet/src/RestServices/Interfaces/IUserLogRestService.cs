/*
 * Asynchronous contract for user logs and login chart data.
 */
using Comet.Model.Report;
using Comet.Model.UserLog;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface IUserLogRestService : ITransientService
    {
        /// <summary>
        /// This GetAllAsync overload takes a date filter and returns login chart models rather than
        /// log rows.
        /// </summary>
        Task<IEnumerable<LoginChartModel>> GetAllAsync(DateFilterModel model);
        Task<IEnumerable<UserLogModel>> GetAllAsync();
        Task<UserLogModel> GetByIdAsync(Guid id);
        /// <summary>
        /// Returns the logs for the user with the given id.
        /// </summary>
        Task<IEnumerable<UserLogModel>> GetSingleUserLogs(Guid id);
    }
}
