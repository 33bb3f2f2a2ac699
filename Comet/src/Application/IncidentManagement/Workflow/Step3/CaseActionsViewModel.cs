/*
 * Holds the state behind the case actions page and keeps it in step with two shared streams, one
 * carrying the case's action list and one carrying the current case. InitAsync subscribes to both
 * and then triggers their loads, so the properties are filled from the streams rather than from
 * return values. Whether actions can be edited is recomputed each time a case arrives, from its
 * status and flags plus the write permission read at construction. Opening or reopening an action
 * reloads the list through the same stream, and Dispose ends both subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Application.ActionTracker.Services.Interfaces;
using Comet.Common.Enums;
using Comet.Common.Permissions;
using Comet.Model.Action;
using Comet.Model.Models.Case;
using Comet.Shared.Abstractions;
using Comet.Services.Interface;
using Comet.UiServices.Interface;
using Comet.Utility;

namespace Comet.Application.IncidentManagement.Workflow.Step3
{
    #nullable enable
    public class CaseActionsViewModel : ViewModelBase, IDisposable
    {
        private readonly ICaseActionUiService caseActionUiService;
        private readonly ICaseStateUiService caseStateUiService;
        private readonly IActionEntityUiService actionEntityUiService;
        private readonly ICometModalUiService cometModalUiService;
        /// <summary>
        /// Set only by OnNextCaseActions when the tracker stream emits.
        /// </summary>
        public List<ActionModel>? CaseActions
        {
            get => cases;
            set => SetValue(ref cases, value, raisePropertyChanged: true);
        }

        public bool IsInitialised
        {
            get => isInitialised;
            set => SetValue(ref isInitialised, value);
        }

        public bool IsSystemAdmin
        {
            get => isSystemAdmin;
            set => SetValue(ref isSystemAdmin, value);
        }

        public ActionModel? SelectedAction
        {
            get => selectedAction;
            set => SetValue(ref selectedAction, value, raisePropertyChanged: true);
        }

        public CaseModel? CaseModel
        {
            get => caseModel;
            set => SetValue(ref caseModel, value);
        }

        /// <summary>
        /// Recomputed in OnNextCase; chooses between the editable and read-only action modal.
        /// </summary>
        public bool IsEdit { get; set; }

        readonly CompositeDisposable subscriptionSink = new();

        private CaseModel? caseModel;
        private List<ActionModel>? cases;
        private ActionModel? selectedAction;
        private Guid caseId;
        private bool isInitialised;
        private bool isSystemAdmin;
        private bool isWritePermission;

        public CaseActionsViewModel(ICaseActionUiService caseActionUiService, IActionEntityUiService actionEntityUiService, ICaseStateUiService caseStateUiService, ICometModalUiService cometModalUiService, ClaimsUtility claimsUtility)
        {
            this.caseActionUiService = caseActionUiService;
            this.actionEntityUiService = actionEntityUiService;
            this.cometModalUiService = cometModalUiService;
            this.caseStateUiService = caseStateUiService;
            // Both permissions are read once here, so a later change in claims is not seen by this
            // instance.
            isSystemAdmin = claimsUtility.HasPermissions(IncidentManagementPermissions.SystemAdmin);
            isWritePermission = claimsUtility.HasPermissions(IncidentManagementPermissions.Write);
        }

        public void Dispose() => subscriptionSink.Dispose();

        public async Task InitAsync(Guid caseId)
        {
            // Subscribing before the loads below means values pushed during InitAsync reach the
            // handlers.
            subscriptionSink.Add(caseActionUiService.CaseActionTracker.Subscribe(OnNextCaseActions));
            subscriptionSink.Add(caseStateUiService.CurrentCase.Subscribe(OnNextCase));
            await caseStateUiService.InitAsync(caseId);
            this.caseId = caseId;
            await SetCaseActions(caseId);
            // True only if the tracker has emitted a list by the time the load has finished.
            IsInitialised = CaseActions != null;
        }
        
        private void OnNextCase(CaseModel model)
        {
            CaseModel = model;
            
            // All five must hold: a case that is not CLOSED or CAN, not deleted or archived,
            // viewed with write permission is editable, while archiving that same case alone makes
            // it read-only.
            IsEdit = CaseModel.Status != CaseStatusEnum.Status.CLOSED
                && CaseModel.Status != CaseStatusEnum.Status.CAN
                && CaseModel.IsDeleted == false
                && CaseModel.IsArchived == false
                && isWritePermission;
        }
        
        public async Task ShowActionModal(ActionModel action)
        {
            SelectedAction = action;
            // Actions with status CMP, and any action while IsEdit is false, open read-only with
            // no reload afterwards.
            if (SelectedAction.Status == "CMP" || ! IsEdit)
            {
                await cometModalUiService.ShowActionReadOnlyModal(SelectedAction.ActionEntityId);
            }
            else
            {
                // The list is reloaded only when the modal reports true.
                if (await cometModalUiService.ShowActionModal(SelectedAction.ActionEntityId))
                    await SetCaseActions(caseId);
            }
        }

        public async Task ReOpenCaseAction(ActionModel action)
        {
            await actionEntityUiService.ReOpenActionEntity(action.ActionEntityId);
            // SetCaseActions returns nothing, so the reloaded list reaches CaseActions only
            // through the tracker subscription.
            await SetCaseActions(caseId);
        }

        public async Task SetCaseActions(Guid caseId)
            => await caseActionUiService.LoadCaseActionsTracker(caseId);

        void OnNextCaseActions(List<ActionModel> caseActions)
            => CaseActions = caseActions;
    }
}
