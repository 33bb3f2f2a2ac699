/*
 * Backs the action log modal. Init binds a fresh AuditLogModel to a new EditContext. SaveChanges
 * validates that context, stamps the entity id onto the model, sends the log through the audit log
 * UI service and then closes the dialog. Init must run before SaveChanges, since EditContext is
 * null until then.
 */
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.DialogSystem;
using Comet.Model.AuditLog;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Helpers;
using Microsoft.AspNetCore.Components.Forms;
using Action = Comet.Model.Action.ActionTableRowModel;

namespace Comet.Application.Investigation.ActionLog
{
    public class ActionLogModalViewModel : ViewModelBase, IDisposable
    {
        private readonly IActionAuditLogUiService actionAuditLogUiService;
        private ModalDialogReference modalDialogReference;
        private Guid actionEntityId;
        private AuditLogModel actionLog;

        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

        public ActionLogModalViewModel(IActionAuditLogUiService actionAuditLogUiService)
        {
            this.actionAuditLogUiService = actionAuditLogUiService;
        }

        public AuditLogModel ActionLog
        {
            get => actionLog;
            set => SetValue(ref actionLog, value);
        }

        public EditContext EditContext { get; set; }

        public void Init(ModalDialogReference modalDialogReference, Guid actionEntityId)
        {
            this.modalDialogReference = modalDialogReference;
            this.actionEntityId = actionEntityId;
            // Each Init replaces the model and its EditContext together, so validation always runs
            // against the current ActionLog.
            this.ActionLog = new AuditLogModel();
            EditContext = new EditContext(this.ActionLog);
        }

        public async Task SaveChanges()
        {
            // When validation fails, nothing is sent and the dialog stays open.
            if (EditContext.Validate())
            {
                // This overwrites any EntityId already on the model with the id given to Init,
                // just before sending.
                ActionLog.EntityId = actionEntityId;
                await AddLog();
                // Close runs only after the service call completes; if AddActionLogAsync throws,
                // the dialog is left open.
                modalDialogReference.Close();
            }
        }

        private async Task AddLog()
        {
            await actionAuditLogUiService.AddActionLogAsync(ActionLog);
        }

        public void Dispose()
        {
            subscriptionSink?.Dispose();
        }
    }
}
