/*
 * UI service exposing an audit log as an observable list, with a call to load it for an audit id.
 */
using Comet.Model.AuditLog;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace Comet.Services.Interface
{
    public interface IAssuredToolbarUiService : IUiService
    {
        IObservable<List<AuditLogModel>> AuditLog { get; }
        Task LoadAssureAuditLog(Guid auditId);
    }
}
