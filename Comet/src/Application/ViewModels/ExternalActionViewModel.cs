/*
 * Loads one action by id, records audit-log updates against it, and closes it. The caller sets
 * ActionEntityId and awaits GetAction first. AddActionUpdate and CloseAction both take the entity
 * id from the loaded Action, so they depend on that load. After either one writes to the services,
 * it calls GetAction again so Action reflects the stored state.
 */
using Comet.Model.Action;
using Comet.Model.AuditLog;
using Comet.Services.Interface;
using Comet.Services.Interfaces;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;

namespace Comet.Application.ViewModels
{
    public class ExternalActionViewModel : ViewModelBase
    {
        private IActionEntityRestService actionEntityRestService;
        private IActionAuditLogRestService actionAuditLogRestService;
        private readonly IToastUiService toastUiService;

        public ExternalActionViewModel(
            IActionEntityRestService actionEntityRestService,
            IActionAuditLogRestService actionAuditLogRestService,
            IToastUiService toastUiService)
        {
            this.actionEntityRestService = actionEntityRestService;
            this.actionAuditLogRestService = actionAuditLogRestService;
            this.toastUiService = toastUiService;

            Action = new ActionModel();
            ActionUpdate = new AuditLogModel();
            CloseActionUpdate = new AuditLogModel();
            // The EditContext keeps the CloseActionUpdate instance passed here, so assigning a new
            // object to CloseActionUpdate later would leave validation running against the old
            // one.
            CloseActionEditContext = new EditContext(CloseActionUpdate);
        }

        public Guid ActionEntityId { get; set; }

        public ActionModel Action { get; set; }

        public AuditLogModel ActionUpdate { get; set; }

        public bool CloseActionDialogVisible { get; set; }

        public AuditLogModel CloseActionUpdate { get; set; }

        public EditContext CloseActionEditContext { get; set; }

        public async Task GetAction()
        {
            Action = await actionEntityRestService.GetByIdAsync(ActionEntityId);
        }

        public async Task AddActionUpdate()
        {
            // The id comes from the loaded Action, not from ActionEntityId, so before GetAction
            // has run this is the id of an empty ActionModel.
            ActionUpdate.EntityId = Action.ActionEntityId;
            var response = await actionAuditLogRestService.PostAsync(ActionUpdate);
            // A null response shows no toast and skips the reload. ActionUpdate is not cleared in
            // either case.
            if (response != null)
            {
                toastUiService.ShowSuccess("Success", "The action update has been successfully added");

                await GetAction();
            }
        }

        public async Task CloseAction()
        {
            // When validation fails, nothing is posted and the dialog stays open.
            if (CloseActionEditContext.Validate())
            {
                CloseActionUpdate.EntityId = Action.ActionEntityId;
                await actionAuditLogRestService.PostAsync(CloseActionUpdate);

                // The close note is posted first, then the action is saved with its status set to
                // "CMP".
                Action.Status = "CMP";
                await actionEntityRestService.PutAsync(Action);

                CloseActionDialogVisible = false;

                // Reloading replaces Action with the stored copy after the PUT.
                await GetAction();
            }
        }
    }
}
