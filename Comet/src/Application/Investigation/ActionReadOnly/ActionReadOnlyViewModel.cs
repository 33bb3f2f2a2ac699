/*
 * Backs a read-only view of a single action. InitAsync stores the dialog reference and action id,
 * subscribes to the current-action and action-log streams, and then calls SetState. SetState asks
 * the services to load the action, its audit logs and the available users. The loaded action and
 * logs reach this object only through the subscription handlers, which copy them into bindable
 * properties. Attachments are instead fetched and assigned directly. Dispose releases every
 * subscription taken in InitAsync.
 */
using Comet.Application.ActionTracker.Services.Interfaces;
using Comet.DialogSystem;
using Comet.Model.Action;
using Comet.Model.AuditLog;
using Comet.Model.Models.Action;
using Comet.Model.User;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.JSInterop;
using System.Reactive.Disposables;

namespace Comet.Application.Investigation.ActionReadOnly
{
    public class ActionReadOnlyViewModel : ViewModelBase, IDisposable
    {
        private readonly IActionEntityUiService actionEntityUiService;
        private readonly IActionAuditLogUiService actionAuditLogUiService;
        private readonly IUserUiService userUiService;
        private readonly IJSRuntime jsRuntime;

        private ModalDialogReference modalDialogReference;
        private Guid actionEntityId;
        private ActionModel selectedAction;
        private List<AuditLogModel> selectedActionLogs;
        private List<ActionAttachmentModel> attachemnts;
        /// <summary>
        /// Collects the stream subscriptions so that Dispose can release them together; each call
        /// to InitAsync adds two more.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

        public ActionReadOnlyViewModel(
            IActionEntityUiService actionEntityUiService,
            IActionAuditLogUiService actionAuditLogUiService,
            IUserUiService userUiService,
            IJSRuntime jsRuntime
            )
        {
            this.actionEntityUiService = actionEntityUiService;
            this.actionAuditLogUiService = actionAuditLogUiService;
            this.userUiService = userUiService;
            this.jsRuntime = jsRuntime;
        }

        public Guid ActionEntityId { get => actionEntityId; set => SetValue(ref actionEntityId, value); }
        public ActionModel SelectedAction { get => selectedAction; set => SetValue(ref selectedAction, value); }
        public List<AuditLogModel> SelectedActionLogs { get => selectedActionLogs; set => SetValue(ref selectedActionLogs, value, true); }
        public List<ActionAttachmentModel> Attachments { get => attachemnts; set => SetValue(ref attachemnts, value); }

        public async Task InitAsync(ModalDialogReference modalDialogReference, Guid ActionEntityId)
        {
            this.modalDialogReference = modalDialogReference;
            this.ActionEntityId = ActionEntityId;

            // Subscribing before SetState runs means values published while the loads are in
            // progress are caught by OnNextAction and OnNextActionLogs.
            subscriptionSink.Add(this.actionEntityUiService.CurrentAction.Subscribe(OnNextAction));
            subscriptionSink.Add(this.actionAuditLogUiService.ActionLogs.Subscribe(OnNextActionLogs));

            await SetState();
        }

        /// <summary>
        /// The loads are awaited one after another in this fixed order. Only the attachments come
        /// back as a return value; the action and logs are returned through the streams.
        /// </summary>
        public async Task SetState()
        {
            await this.actionEntityUiService.LoadCurrentAction(ActionEntityId);
            await this.actionAuditLogUiService.LoadActionLogsByActionId(ActionEntityId);
            await this.userUiService.LoadAvailableUsers();
            // Assigning through the property raises change notification, so the view re-renders
            // once the attachment list is in.
            this.Attachments = await this.actionEntityUiService.GetAttachments(ActionEntityId);
        }

        public async Task DownloadAttachment(Guid id, string fileName, string fileType)
        {
            byte[] data = await actionEntityUiService.DownloadAttachment(id);
            // Hands the downloaded bytes, file name and content type to the page-side JavaScript
            // function "downloadFromByteArray", which must exist in the browser for the download
            // to happen.
            await jsRuntime.InvokeVoidAsync("downloadFromByteArray", new { ByteArray = data, FileName = fileName, ContentType = fileType });
        }

        private void OnNextAction(ActionModel currentAction)
        {
            this.SelectedAction = currentAction;
        }

        private void OnNextActionLogs(List<AuditLogModel> actionLogs)
        {
            this.SelectedActionLogs = actionLogs;
        }

        /// <summary>
        /// The null-conditional makes Dispose a no-op on a null sink; disposing the
        /// CompositeDisposable also disposes anything added to it afterwards.
        /// </summary>
        public void Dispose() => this.subscriptionSink?.Dispose();
    }
}
