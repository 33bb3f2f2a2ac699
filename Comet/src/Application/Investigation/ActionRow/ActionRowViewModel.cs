/*
 * Holds the state and commands for a single action row. SetActionState copies in the action and
 * derives the closed flag and display name from its entity. EditAction opens either a read-only or
 * an editable modal, depending on the entity status. Delete asks for confirmation first. After an
 * edit or delete, the finding's action list is reloaded through findingUiService so the
 * surrounding list refreshes.
 */
using Comet.Application.Assured.Services.Interfaces;
using Comet.Model.Action;
using Comet.Model.Models.AssuredAction;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Syncfusion.Blazor.Popups;

namespace Comet.Application.Investigation.ActionRow
{
    public class ActionRowViewModel : ViewModelBase
    {
        private readonly IAssuredModalUiService assuredModalUiService;
        private readonly IFindingUiService findingUiService;
        private AssuredActionModel action;
        private bool actionModal;
        private bool actionClosed;
        private bool isClosed;
        private bool isEditing;
        private string actionString;

        public ActionRowViewModel(IAssuredModalUiService assuredModalUiService, IFindingUiService findingUiService)
        {
            this.assuredModalUiService = assuredModalUiService;
            this.findingUiService = findingUiService;
        }

        public AssuredActionModel Action { get => action; set => SetValue(ref action, value); }
        public bool ActionModal { get => actionModal; set => SetValue(ref actionModal, value); }
        public bool ActionClosed { get => actionClosed; set => SetValue(ref actionClosed, value); }
        public bool IsEditing { get => isEditing; set => SetValue(ref isEditing, value); }
        public bool IsClosed { get => isClosed; set => SetValue(ref isClosed, value); }
        public string ActionString { get => actionString; set => SetValue(ref actionString, value); }

        public void Init(
            bool isClosed,
            bool actionModal)
        {
            IsClosed = isClosed;
            ActionModal = actionModal;
        }
        public async Task ShowDeleteModal()
        {
            // The action is deleted only when the confirmation dialog returns true; declining does
            // nothing.
            if (await assuredModalUiService.ConfirmYesNoAsync("Delete Action", "Are you sure you wish to delete this Action? This cannot be undone."))
            {
                await DeleteAction(this.Action.AssuredActionId);
            }
        }
        public async Task UpdateAction()
        {
            await this.findingUiService.LoadFindingActions();
        }
        public async Task EditAction()
        {
            // This is the same "CMP" status test that sets ActionClosed. Such actions open
            // read-only and trigger no reload. Any other status opens the editable modal, and the
            // list is reloaded once that call completes.
            if (this.Action.ActionEntity.Status == "CMP")
            {
                await assuredModalUiService.ShowActionReadOnlyModal(action.ActionEntity.ActionEntityId);
            }
            else
            {
                await this.assuredModalUiService.ShowActionModal(action.ActionEntity.ActionEntityId);
                await this.findingUiService.LoadFindingActions();
            }
        }
        public void CancelEdit()
        {
            ActionString = "";
            // Sets the field directly, so unlike ActionString no change notification is raised for
            // IsEditing.
            this.isEditing = false;
        }

        /// <summary>
        /// Deletes by id and then reloads the finding's actions so the removed row disappears from
        /// the list.
        /// </summary>
        public async Task DeleteAction(Guid actionId)
        {
            await findingUiService.DeleteRemedialActionAsync(actionId);
            await findingUiService.LoadFindingActions();
        }

        /// <summary>
        /// actionModel and its ActionEntity must be non-null, or the status read throws. For
        /// example, a Status of "CMP" gives ActionClosed = true, and any other value gives false.
        /// </summary>
        public void SetActionState(AssuredActionModel actionModel)
        {
            this.Action = actionModel;
            ActionClosed = this.Action.ActionEntity.Status == "CMP";
            ActionString = this.Action.ActionEntity.Name;
        }
    }
}
