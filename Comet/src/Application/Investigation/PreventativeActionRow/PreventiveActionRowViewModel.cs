/*
 * Keeps the editable state of one investigation action row and sends edits and deletions through
 * the investigation-action UI service. Init stores the investigation id and closed flag, and
 * SetAction copies the action's name and closed status into properties. Init also subscribes to
 * the service's action list, so that a newer copy of the same action, matched by
 * InvestigationActionId, replaces the current one. Every save and every delete is followed by a
 * reload of the investigation's actions, which feeds that subscription. Dispose releases the
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Model.InvestigationAction;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Resources.Common;
using Comet.Resources.InvestigateModule.Investigation.ReviewAndActionLite;

namespace Comet.Application.Investigation.PreventativeActionRow
{
    public class PreventiveActionRowViewModel : ViewModelBase, IDisposable
    {
        #region Members

        private readonly IAssuredModalUiService assuredModalUiService;
        private readonly IInvestigationActionUiService investigationActionUiService;
        private readonly IToastUiService toastUiService;

        /// <summary>
        /// This is the latest action model received. CancelEdit and EnableEdit read its name and
        /// saves read its ids, so Init must set it before any of those run.
        /// </summary>
        private InvestigationActionModel action;
        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();
        private string actionString;
        private Guid investigationId;
        private bool isActionClosed;
        private bool isClosed;
        private bool isEditing;

        #endregion

        #region Constructor

        public PreventiveActionRowViewModel(
            IAssuredModalUiService assuredModalUiService,
            IInvestigationActionUiService investigationActionUiService,
            IToastUiService toastUiService)
        {
            this.assuredModalUiService = assuredModalUiService;
            this.investigationActionUiService = investigationActionUiService;
            this.toastUiService = toastUiService;
        }

        #endregion

        #region Properties

        public string ActionString
        {
            get => actionString;
            set => SetValue(ref actionString, value);
        }

        public bool IsActionClosed
        {
            get => isActionClosed;
            set => SetValue(ref isActionClosed, value);
        }

        public bool IsClosed
        {
            get => isClosed;
            set => SetValue(ref isClosed, value);
        }

        public bool IsEditing
        {
            get => isEditing;
            set => SetValue(ref isEditing, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Discards the draft by restoring the name from the stored action.
        /// </summary>
        public void CancelEdit()
        {
            ActionString = action.ActionEntity.Name;
            IsEditing = false;
        }

        public void Dispose()
        {
            // Disposable is a disposable collection so it will dispose all subscriptions in sink
            subscriptionSink.Dispose();
        }

        /// <summary>
        /// Nothing is deleted when the user answers no.
        /// </summary>
        public async Task ConfirmAndDeleteActionAsync()
        {
            var isConfirmed = await assuredModalUiService.ConfirmYesNoAsync(ReviewAndActionLite.DeleteAction, ReviewAndActionLite.DeleteActionMes);

            if (isConfirmed)
            {
                await DeleteAction();
            }
        }

        /// <summary>
        /// Seeds the editor with the stored name, so each edit starts from the current value.
        /// </summary>
        public void EnableEdit()
        {
            ActionString = action.ActionEntity.Name;
            IsEditing = true;
        }

        public void Init(Guid investigationId, InvestigationActionModel investigationAction, bool isClosed)
        {
            this.investigationId = investigationId;
            IsClosed = isClosed;

            SetAction(investigationAction);

            // The subscription is added after SetAction, so the row shows the passed-in action
            // before the list first emits.
            subscriptionSink.Add(investigationActionUiService
                .InvestigationActions
                .Subscribe(OnNextInvestigationActions));
        }

        public async Task UpdateActionAsync()
        {
            // Whitespace-only text counts as empty. For example, "  " shows the warning toast and
            // leaves IsEditing true so the user can correct the text.
            if (!string.IsNullOrWhiteSpace(ActionString))
            {
                // Only the text is new. The action, investigation and root-cause ids come from the
                // stored action, so the update targets the same record.
                var investigationActionChanged = new InvestigationActionUpdateModel()
                {
                    Action = ActionString,
                    InvestigationActionId = action.InvestigationActionId,
                    InvestigationId = investigationId,
                    InvestigationRootCauseId = action.InvestigationRootCauseId,
                };
                await investigationActionUiService.UpdateInvestigationAction(investigationActionChanged);
                // Sync new one
                await investigationActionUiService.LoadInvestigationActions(investigationId);
                // Editing ends only after both the save and the reload finish. If either throws,
                // the editor stays open.
                IsEditing = false;
            }
            else
            {
                toastUiService.ShowError(Comet.Resources.Common.Common.Warning, ReviewAndActionLite.PreventiveActionEmpty);
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Deletes the action and then reloads the list. If the reloaded list no longer holds this
        /// action, OnNextInvestigationActions finds no match and leaves the row unchanged.
        /// </summary>
        private async Task DeleteAction()
        {
            await investigationActionUiService.DeleteAction(action);
            await investigationActionUiService.LoadInvestigationActions(investigationId);
        }

        /// <summary>
        /// Does nothing before Init has set an action and ignores lists that lack it. A match
        /// replaces the whole model, so a status change to closed hides the edit icons without
        /// another Init.
        /// </summary>
        private void OnNextInvestigationActions(List<InvestigationActionModel> investigationActions)
        {
            if (action != default)
            {
                var updatedAction = investigationActions.FirstOrDefault(a => a.InvestigationActionId == action.InvestigationActionId);

                if (updatedAction != default)
                {
                    SetAction(updatedAction);
                }
            }
        }

        /// <summary>
        /// The value and its ActionEntity must be non-null, because both are dereferenced.
        /// ActionString is overwritten here, so an update that arrives during an edit replaces the
        /// draft text.
        /// </summary>
        private void SetAction(InvestigationActionModel value)
        {
            action = value;
            // The status "CMP" marks the action closed, which hides the edit and delete icons.
            IsActionClosed = action.ActionEntity.Status == "CMP";
            ActionString = action.ActionEntity.Name;
        }

        #endregion
    }
}
