/*
 * Holds the state for the action tracker grid: the tracker actions, the admin flag and the action
 * last opened in a modal. InitAsync subscribes to the action service's TrackerActions stream, and
 * the list is assigned only from that stream. Initialization, reopening an action and a changed
 * edit modal all just ask the service to reload, and the new list then arrives through
 * OnNextTrackerActions. Dispose ends that subscription.
 */
using Comet.Common.Permissions;
using Comet.Application.ActionTracker.Services.Interfaces;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common;
using Comet.Model.Action;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Utility;
using System.Reactive.Disposables;

namespace Comet.Application.Investigation.ActionTrackerTable;

public class ActionTrackerTableViewModel : ViewModelBase, IDisposable
{
    /// <summary>
    /// Collects the stream subscriptions so that Dispose ends them together.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();
    private readonly ClaimsUtility claimsUtility;
    private readonly IInvestigationActionUiService investigationActionUiService;
    private readonly IActionEntityUiService actionEntityUiService;
    private readonly IInvestigationStateUiService investigationStateUiService;
    private readonly ICometModalUiService cometModalUiService;

    private Guid investigationId;
    private bool isSystemAdmin;
    private ActionModel selectedAction;
    private List<ActionModel> trackerActions;

    public ActionTrackerTableViewModel(IInvestigationActionUiService investigationActionUiService,
        IActionEntityUiService actionEntityUiService,
        IInvestigationStateUiService investigationStateUiService,
        ICometModalUiService cometModalUiService,
        ClaimsUtility claimsUtility)
    {
        this.investigationActionUiService = investigationActionUiService;
        this.investigationStateUiService = investigationStateUiService;
        this.cometModalUiService = cometModalUiService;
        this.claimsUtility = claimsUtility;
        this.actionEntityUiService = actionEntityUiService;
    }

    public bool IsSystemAdmin
    {
        set => SetValue(ref isSystemAdmin, value);
        get => isSystemAdmin;
    }

    public ActionModel SelectedAction
    {
        set => SetValue(ref selectedAction, value);
        get => selectedAction;
    }

    public List<ActionModel> TrackerActions
    {
        set => SetValue(ref trackerActions, value);
        get => trackerActions;
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public async Task InitAsync(Guid investigationId)
    {
        // The flag comes from the CanDeleteClearAllInvestigations permission. The grid uses it to
        // decide whether to show the reopen column.
        IsSystemAdmin = claimsUtility.HasPermissions(InvestigatePermissions.CanDeleteClearAllInvestigations);

        // Subscribing before the loads below lets lists that the stream emits during SetActions
        // reach OnNextTrackerActions. The stored id is reused by the reloads in
        // ReOpenInvestigationAction and ShowActionModal.
        subscriptionSink.Add(investigationActionUiService.TrackerActions.Subscribe(OnNextTrackerActions));
        this.investigationId = investigationId;

        await investigationStateUiService.InitAsync(investigationId);
        await SetActions(investigationId);
    }

    public async Task ReOpenInvestigationAction(ActionModel action)
    {
        await actionEntityUiService.ReOpenActionEntity(action.ActionEntityId);
        await SetActions(investigationId);
    }

    public async Task ShowActionModal(ActionModel action)
    {
        SelectedAction = action;
        // Actions with status code "CMP" open the read-only modal and return without reloading,
        // because that call reports no changes.
        if (SelectedAction.Status == "CMP")
        {
            await cometModalUiService.ShowActionReadOnlyModal(SelectedAction.ActionEntityId);
            return;
        }

        // The list is reloaded only when the edit modal reports changes, which avoids a fetch when
        // it reports none.
        var doesHaveChanges = await cometModalUiService.ShowActionModal(action.ActionEntityId);
        if (doesHaveChanges)
        {
            await SetActions(investigationId);
        }
    }

    /// <summary>
    /// Neither returns nor assigns the list; the result reaches TrackerActions through the
    /// subscription made in InitAsync.
    /// </summary>
    public async Task SetActions(Guid investigationId)
    {
        await investigationActionUiService.LoadTrackerActions(investigationId);
    }

    private void OnNextTrackerActions(List<ActionModel> trackerActions)
    {
        TrackerActions = trackerActions;
    }
}
