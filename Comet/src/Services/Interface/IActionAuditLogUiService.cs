/*
 * UI service that exposes action audit logs as an observable list, with a load call keyed by an
 * action id and a call that adds one log entry.
 */
using Comet.Model.AuditLog;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace Comet.Services.Interface
{
    public interface IActionAuditLogUiService : IUiService
    {
        /// <summary>
        /// Subscribers receive whole lists rather than single entries.
        /// </summary>
        IObservable<List<AuditLogModel>> ActionLogs { get; }

        Task LoadActionLogsByActionId(Guid actionEntityId);
        Task<AuditLogModel> AddActionLogAsync(AuditLogModel investigationActionLog);
    }
}
