/*
 * Holds the audit log list shown in a modal for one investigation. InitAsync subscribes to the
 * toolbar service's AuditLog stream and then asks the service to load the log. The loaded list
 * therefore reaches Logs through OnNextAuditLog, not as a return value, and Dispose ends that
 * subscription.
 */
#region using

using Comet.Model.AuditLog;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading.Tasks;

#endregion

namespace Comet.Application.Investigation.InvestigationAuditLog;

public class AuditLogModalViewModel : ViewModelBase, IDisposable
{
    #region Fields

    private readonly IInvestigationToolbarUiService investigationToolbarUiService;
    private readonly CompositeDisposable subscriptionSink = new();

    private List<AuditLogModel> logs;

    #endregion

    #region Constructors

    public AuditLogModalViewModel(
        IInvestigationToolbarUiService investigationToolbarUiService)
    {
        this.investigationToolbarUiService = investigationToolbarUiService;
    }

    #endregion

    #region Properties
    public List<AuditLogModel> Logs
    {
        get => logs;
        set => SetValue(ref logs, value, true);
    }
    #endregion

    #region IDisposable

    public void Dispose()
    {
        subscriptionSink?.Dispose();
    }

    #endregion

    #region Methods
    
    public async Task InitAsync(Guid investigationId)
    {
        // Subscribing before the load call keeps the view model from missing an emission the load
        // produces. Each InitAsync call adds another subscription.
        subscriptionSink.Add(investigationToolbarUiService.AuditLog.Subscribe(OnNextAuditLog));
        await investigationToolbarUiService.LoadAuditLog(investigationId);
    }

    private void OnNextAuditLog(List<AuditLogModel> auditLog)
    {
        // A null emission becomes an empty list, so Logs stays non-null from the first emission
        // on.
        Logs = auditLog ?? new List<AuditLogModel>();
    }

    #endregion
}
