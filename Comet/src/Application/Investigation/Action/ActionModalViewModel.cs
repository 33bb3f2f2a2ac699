/*
 * Drives a modal for viewing and editing one action. InitAsync stores the dialog reference and
 * action id, subscribes to the current-action and action-log streams, then runs SetState.
 * SetState's loads return nothing used here, so the action and its logs reach the view model only
 * through the OnNextAction and OnNextActionLogs handlers. Close, approve and reject first ask for
 * confirmation through the action log modal, then set a status code on the update model and send
 * it to the action service. Attachment changes reload both the attachment list and the logs, and
 * Dispose ends the stream subscriptions.
 */
using Comet.Application.ActionTracker.Services.Interfaces;
using Comet.DialogSystem;
using Comet.Model.Action;
using Comet.Model.AuditLog;
using Comet.Model.Models.Action;
using Comet.Model.User;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Components.Uploader;
using Comet.Utility;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using System.Reactive.Disposables;
using static Comet.Common.Enums.ToastEnum;

namespace Comet.Application.Investigation.Action;

public class ActionModalViewModel : ViewModelBase, IDisposable
{
    private readonly IActionEntityUiService actionEntityUiService;
    private readonly IActionAuditLogUiService actionLogUiService;
    private readonly IUserUiService userUiService;
    private readonly IToastUiService toastUiService;
    private readonly ICometModalUiService cometModalUiService;
    private readonly ILookupUiService lookupUiService;
    private readonly IJSRuntime jsRuntime;
    private readonly ClaimsUtility claimsUtility;
    /// <summary>
    /// Holds the two stream subscriptions made in InitAsync so Dispose can end them together;
    /// calling InitAsync again on the same instance adds a second pair.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();
    private ModalDialogReference modalDialogReference;
    private Guid actionEntityId;

    private List<UserModel> users;
    private List<UserModel> availableAssignees;

    private ActionModel currentAction;
    private ActionUpdateModel actionUpdateModel = new();
    private Guid? assigneeId;
    private Guid? approverId;

    private List<AuditLogModel> selectedActionLogs;
    private AuditLogModel actionLog = new();

    private bool isApprover;
    private DateTime? initialDate;

    private bool actionNotComplete;
    private bool actionNotPending;
    private bool approverAndPending;

    private List<ActionAttachmentModel> attachments;
    private bool isInitialised;
    /// <summary>
    /// Bound to a placeholder object so the form has a context before any action arrives;
    /// OnNextAction replaces it with one over the fresh update model.
    /// </summary>
    public EditContext EditContext { get; set; } = new(new object());

    public ActionModalViewModel(
        IActionEntityUiService actionEntityUiService,
        IActionAuditLogUiService actionLogUiService,
        IUserUiService userUiService,
        IToastUiService toastUiService,
        ICometModalUiService cometModalUiService,
        ILookupUiService lookupUiService,
        IJSRuntime jsRuntime,
        ClaimsUtility claimsUtility)
    {
        this.actionEntityUiService = actionEntityUiService;
        this.actionLogUiService = actionLogUiService;
        this.userUiService = userUiService;
        this.toastUiService = toastUiService;
        this.cometModalUiService = cometModalUiService;
        this.lookupUiService = lookupUiService;
        this.jsRuntime = jsRuntime;
        this.claimsUtility = claimsUtility;
        // Starts as an empty list so the assignee field has something to bind to before
        // LoadUsersForActionModal runs.
        AvailableAssignees = new();
    }

    #region Local data source

    public List<UserModel> Users
    {
        get => users;
        set => SetValue(ref users, value, true);
    }

    public List<UserModel> AvailableAssignees
    {
        get => availableAssignees;
        set => SetValue(ref availableAssignees, value, true);
    }

    #endregion

    #region Action

    public ActionModel CurrentAction
    {
        get => currentAction;
        set => SetValue(ref currentAction, value);
    }

    public ActionUpdateModel ActionUpdateModel
    {
        get => actionUpdateModel;
        set => SetValue(ref actionUpdateModel, value);
    }

    #endregion

    #region Form fields

    public Guid? AssigneeId
    {
        get => assigneeId;
        set => SetValue(ref assigneeId, value);
    }

    public Guid? ApproverId
    {
        get => approverId;
        set => SetValue(ref approverId, value);
    }

    #endregion

    #region Action Logs

    public List<AuditLogModel> SelectedActionLogs
    {
        get => selectedActionLogs;
        set => SetValue(ref selectedActionLogs, value, true);
    }
    public AuditLogModel ActionLog
    {
        get => actionLog;
        set => SetValue(ref actionLog, value);
    }

    #endregion

    #region Action Modal Fields

    public bool IsApprover
    {
        get => isApprover;
        set => SetValue(ref isApprover, value);
    }

    public DateTime? InitialDate
    {
        get => initialDate;
        set => SetValue(ref initialDate, value);
    }

    public bool ActionNotComplete
    {
        get => actionNotComplete;
        set => SetValue(ref actionNotComplete, value);
    }

    public bool ActionNotPending
    {
        get => actionNotPending;
        set => SetValue(ref actionNotPending, value);
    }

    public bool ApproverAndPending
    {
        get => approverAndPending;
        set => SetValue(ref approverAndPending, value);
    }

    #endregion

    #region Action Attachment

    public List<ActionAttachmentModel> Attachments
    {
        get => attachments;
        set => SetValue(ref attachments, value);
    }

    public bool IsInitialised
    {
        get => isInitialised;
        set => SetValue(ref isInitialised, value);
    }
    #endregion
    

    public void Dispose()
    {
        subscriptionSink?.Dispose();
    }

    public async Task InitAsync(ModalDialogReference modalDialogReference, Guid actionEntityId)
    {
        this.modalDialogReference = modalDialogReference;
        this.actionEntityId = actionEntityId;

        // Both subscriptions are registered before SetState starts the loads, so values produced
        // by those loads reach OnNextAction and OnNextActionLogs.
        subscriptionSink.Add(actionEntityUiService.CurrentAction.Subscribe(OnNextAction));
        subscriptionSink.Add(actionLogUiService.ActionLogs.Subscribe(OnNextActionLogs));

        await SetState();

        // ActionUpdateModel starts as a new instance and OnNextAction only replaces it with
        // another, so in practice this depends on whether OnNextActionLogs has already set
        // SelectedActionLogs.
        IsInitialised = ActionUpdateModel != null && SelectedActionLogs != null;
    }

    public async Task SetState()
    {
        // The loads run one after another in this order: the action, its logs, its attachments,
        // then the users available for assignment.
        await actionEntityUiService.LoadCurrentAction(actionEntityId);
        await actionLogUiService.LoadActionLogsByActionId(actionEntityId);
        Attachments = await actionEntityUiService.GetAttachments(actionEntityId);
        await LoadUsersForActionModal();
    }

    /// <summary>
    /// Runs for each action the stream pushes. The update model and its EditContext are rebuilt
    /// first, so validation is bound to the model that SetFormFields fills. CurrentAction must be
    /// set before SetFormFields and CaptureActionState, because both read from it.
    /// </summary>
    private void OnNextAction(ActionModel currentAction)
    {
        ActionUpdateModel = new ActionUpdateModel();
        EditContext = new EditContext(ActionUpdateModel);
        CurrentAction = currentAction;
        SetFormFields();
        CaptureActionState();
        // Keeps the due date as loaded, separate from any later edit to ActionUpdateModel.DueDate.
        InitialDate = CurrentAction.DueDate;
    }

    private void OnNextActionLogs(List<AuditLogModel> actionLogs)
    {
        // Sorts newest first by Created.
        SelectedActionLogs = actionLogs
            .OrderByDescending(l => l.Created).ToList();

        // Clears the log entry form each time the log list is refreshed.
        ActionLog = new AuditLogModel();
    }

    private async Task LoadUsersForActionModal()
    {
        Users = await lookupUiService.GetUsersForActionAsync(actionEntityId);
        // Starts as the same list as Users; FilterAssigneeField then replaces it with a filtered
        // copy.
        AvailableAssignees = Users;
        FilterAssigneeField();
    }

    public void CloseModal()
    {
        IsInitialised = false;
        // IsInitialised is cleared before the dialog closes.
        modalDialogReference.Close();
    }

    public async Task SaveAction()
    {
        // Validation runs against ActionUpdateModel through the EditContext set in OnNextAction.
        // If it fails, nothing is sent and the modal stays open.
        if (EditContext.Validate())
        {
            var update = await actionEntityUiService.UpdateAction(ActionUpdateModel);

            // The success toast needs a non-null result, but the modal closes either way once
            // validation has passed.
            if (update != null)
                toastUiService.ShowToast(Resources.InvestigateModule.Investigation.InvestigationActionTracker.InvestigationActionTracker.ActionSaved, 
                    Resources.InvestigateModule.Investigation.InvestigationActionTracker.InvestigationActionTracker.ActionSavedMes, ToastStyle.Success);

            CloseModal();
        }
    }

    public async Task CloseAction()
    {
        if (await cometModalUiService.ShowActionLogModal(Resources.InvestigateModule.Investigation.InvestigationActionTracker.InvestigationActionTracker.CloseAction, 
            actionEntityId))
        {
            // An approver closing a pending action completes it; otherwise approval-required
            // actions go to pending. Example: status PND with IsApprover true gives CMP; status
            // OPE with ApprovalRequired true gives PND.
            ActionUpdateModel.Status = ApproverAndPending ? "CMP" : CurrentAction.ApprovalRequired ? "PND" : "CMP";

            // The chosen status is kept before the await so the close decision uses it even if
            // OnNextAction replaces ActionUpdateModel meanwhile. A pending result leaves the modal
            // open.
            var copyOfStatus = ActionUpdateModel.Status;
            await UpdateAction();
            
            if (copyOfStatus is "CMP")
            {
                CloseModal();
            }
        }
    }

    public async Task ApproveAction()
    {
        if (await cometModalUiService.ShowActionLogModal(Resources.InvestigateModule.Investigation.InvestigationActionTracker.InvestigationActionTracker.ApproveAction, 
            actionEntityId))
        {
            // Approval marks the action complete, and the modal stays open.
            ActionUpdateModel.Status = "CMP";
            await UpdateAction();
        }
    }

    public async Task RejectAction()
    {
        if (await cometModalUiService.ShowActionLogModal(Resources.InvestigateModule.Investigation.InvestigationActionTracker.InvestigationActionTracker.ApproveAction, 
            actionEntityId))
        {
            // Rejection returns the action to the open status.
            ActionUpdateModel.Status = "OPE";
            await UpdateAction();
        }
    }

    public async Task AddActionLog()
    {
        // Ties the log entry to the action shown. The log list is not reloaded here, so ActionLog
        // is only cleared if the log stream emits.
        ActionLog.EntityId = CurrentAction.ActionEntityId;

        var actionLogResponse = await actionLogUiService.AddActionLogAsync(ActionLog);

        if (actionLogResponse != null)
        {
            toastUiService.ShowToast(Resources.InvestigateModule.Investigation.InvestigationActionTracker.InvestigationActionTracker.ActionUpdateSaved,
                Resources.InvestigateModule.Investigation.InvestigationActionTracker.InvestigationActionTracker.ActionUpdateSuccessfully, ToastStyle.Success);
        }
    }

    public void FilterAvailableAssignees()
    {
        if (Users != null)
        {
            // UserId is cast to Guid? so it can be compared with the nullable ApproverId. When
            // ApproverId is null, nothing is removed; when it holds a user's id, that user is left
            // out of the assignee list.
            AvailableAssignees = Users.Where(x => (Guid?)x.UserId != ApproverId).ToList();
        }
    }

    public async Task OnAttachmentUpload(UploadFormEventArgs args)
    {
        // After the upload, attachments and logs are reloaded. If the log stream emits,
        // OnNextActionLogs also blanks any unsaved ActionLog text.
        await actionEntityUiService.UploadAttachment(actionEntityId, args.Content);
        Attachments = await actionEntityUiService.GetAttachments(actionEntityId);
        await actionLogUiService.LoadActionLogsByActionId(actionEntityId);
    }

    public async Task DownloadAttachment(Guid id, string fileName, string fileType)
    {
        var bytes = await actionEntityUiService.DownloadAttachment(id);
        // Sends the bytes, file name and content type as one object to the page's JavaScript
        // function of this name, which saves them in the browser.
        await jsRuntime.InvokeVoidAsync("downloadFromByteArray", new 
        {
            ByteArray = bytes,
            FileName = fileName,
            ContentType = fileType,
        });
    }

    public async Task DeleteAttachment(Guid id)
    {
        // Same reload sequence as after an upload.
        await actionEntityUiService.DeleteAttachment(id);
        Attachments = await actionEntityUiService.GetAttachments(actionEntityId);
        await actionLogUiService.LoadActionLogsByActionId(actionEntityId);
    }

    private void FilterAssigneeField()
    {
        FilterAvailableAssignees();
    }

    private async Task UpdateAction()
    {
        // The result is discarded, so status changes give no toast, unlike SaveAction.
        await actionEntityUiService.UpdateAction(ActionUpdateModel);
    }

    private void SetFormFields()
    {
        // Copies field by field, so edits on the form change ActionUpdateModel and not
        // CurrentAction.
        ActionUpdateModel.ActionEntityId = CurrentAction.ActionEntityId;
        ActionUpdateModel.Name = CurrentAction.Name;
        ActionUpdateModel.AssigneeId = CurrentAction.AssigneeId;
        ActionUpdateModel.ExternalAssignee = CurrentAction.ExternalAssignee;
        ActionUpdateModel.ApprovalRequired = CurrentAction.ApprovalRequired;
        ActionUpdateModel.ApproverId = CurrentAction.ApproverId;
        ActionUpdateModel.DueDate = CurrentAction.DueDate;
        ActionUpdateModel.Status = CurrentAction.Status;
        ActionUpdateModel.Approved = CurrentAction.Approved;
        ActionUpdateModel.CompletionDate = CurrentAction.CompletionDate;
        ActionUpdateModel.Created = CurrentAction.Created;
        ActionUpdateModel.AssigneeName = CurrentAction.AssigneeName;
        ActionUpdateModel.AssigneeEmailAddress = CurrentAction.AssigneeEmailAddress;
    }

    private void CaptureActionState()
    {
        // True only when the action has an approver and that approver is the signed-in user from
        // the claims.
        IsApprover = CurrentAction.ApproverId is Guid approverIdValue && approverIdValue == new Guid(claimsUtility.UserId);
        // Example: status PND with IsApprover true gives ActionNotComplete true, ActionNotPending
        // false and ApproverAndPending true.
        ActionNotComplete = CurrentAction.Status != "CMP";
        ActionNotPending = CurrentAction.Status != "PND";
        ApproverAndPending = CurrentAction.Status == "PND" && IsApprover;
    }
}
