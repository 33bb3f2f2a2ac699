/*
 * Holds the state behind the audit action tracker table: the tracker actions, the action chosen
 * for a modal, and whether the user holds the admin permission. InitAsync records the audit,
 * subscribes to the tracker stream of IAuditActionUiService, prepares audit state and starts a
 * load. The list comes back through OnNextTrackerActions, not as a return value. Reopening an
 * action and saving in the edit modal both reload the stored audit, and Dispose ends the
 * subscription.
 */
using Comet.Application.ActionTracker.Services.Interfaces;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Common;
using Comet.Common.Permissions;
using Comet.Model.Action;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Utility;
using System.Reactive.Disposables;
using static System.Reactive.Linq.Observable;


namespace Comet.Application.Assured.AuditActionTracker
{
    public class AuditActionTrackerTableViewModel : ViewModelBase, IDisposable
    {
       
        private readonly ClaimsUtility claimsUtility;
        private readonly IAuditActionUiService auditActionUiService;
        private readonly IActionEntityUiService actionEntityUiService;
        private readonly IAuditStateUiService auditStateUiService;
        private readonly ICometModalUiService cometModalUiService;

        private bool isSystemAdmin;
        private Guid auditId;
        private ActionModel? selectedAction;
        private List<ActionModel>? trackerActions;

        /// <summary>
        /// Gathers the tracker subscription so that Dispose can end it in one call.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new();

        public AuditActionTrackerTableViewModel(
            IAuditActionUiService auditActionUiService,
            IActionEntityUiService actionEntityUiService,
            IAuditStateUiService auditStateUiService,
            ICometModalUiService cometModalUiService,
            ClaimsUtility claimsUtility)
        {
            this.auditActionUiService = auditActionUiService;
            this.actionEntityUiService = actionEntityUiService;
            this.auditStateUiService = auditStateUiService;
            this.cometModalUiService = cometModalUiService;
            this.claimsUtility = claimsUtility;
        }

        public bool IsSystemAdmin
        {
            get => isSystemAdmin;
            set => SetValue(ref isSystemAdmin, value);
        }

        public ActionModel? SelectedAction
        {
            get => selectedAction;
            set => SetValue(ref selectedAction, value);
        }

        public List<ActionModel>? TrackerActions
        {
            get => trackerActions;
            set => SetValue(ref trackerActions, value);
        }

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        public async Task InitAsync(Guid auditId)
        {
            // The permission is read once, at initialisation only.
            IsSystemAdmin = claimsUtility.HasPermissions(InvestigatePermissions.InvestigateAdmin);

            //Action Trackers
            this.subscriptionSink.Add(auditActionUiService.TrackerActions.Subscribe(this.OnNextTrackerActions));

            // The subscription above is made before the load, so the list emitted after
            // LoadTrackerActions reaches OnNextTrackerActions. The id is kept for later reloads
            // from ReOpenInvestigationAction and ShowActionModal.
            this.auditId = auditId;
            // Audit state is prepared, with filters applied (ignoreFilters false), before the
            // tracker load starts.
            await this.auditStateUiService.InitAsync(auditId, ignoreFilters: false);
            await this.SetActions(auditId);
        }

        public async Task ReOpenInvestigationAction(ActionModel action)
        {
            await actionEntityUiService.ReOpenActionEntity(action.ActionEntityId);
            await SetActions(auditId);
            return;
        }

        public async Task ShowActionModal(ActionModel action)
        {
            SelectedAction = action;

            // An action with status "CMP" opens read-only and never causes a reload; any other
            // status opens the editable modal.
            if(SelectedAction.Status == "CMP")
            {
                await cometModalUiService.ShowActionReadOnlyModal(SelectedAction.ActionEntityId);
            }
            else
            {
                var result = await cometModalUiService.ShowActionModal(SelectedAction.ActionEntityId);
                // Only a true result reloads the list; otherwise TrackerActions keeps its current
                // value.
                if (result)
                {
                    await SetActions(auditId);
                }
            }
        }

        /// <summary>
        /// Starts a load for the given audit and returns no list. Results reach TrackerActions only
        /// through the subscription made in InitAsync, so a call before InitAsync leaves this view
        /// model's list unchanged.
        /// </summary>
        public async Task SetActions(Guid auditId)
        {
            //tracker
            await this.auditActionUiService.LoadTrackerActions(auditId);
        }

        private void OnNextTrackerActions(List<ActionModel> trackerActions)
        {
            this.TrackerActions = trackerActions;
        }
    }
}
