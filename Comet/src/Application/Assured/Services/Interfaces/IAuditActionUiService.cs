/*
 * Loads audit-related actions as an IScopedService rather than an IUiService. One observable
 * carries dashboard rows and another an audit's tracker actions, each with its own load method.
 */
using Comet.Model.Action;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Services.Interfaces
{
    public interface IAuditActionUiService : IScopedService
    {
        IObservable<List<ActionTableRowModel>> ActionsForDashboard { get; }
        IObservable<List<ActionModel>> TrackerActions { get; }

        Task LoadActionsForDashboard();
        Task LoadTrackerActions(Guid auditId);
    }
}
