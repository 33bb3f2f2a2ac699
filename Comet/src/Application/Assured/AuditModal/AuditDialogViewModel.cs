/*
 * View model behind a modal dialog that creates, edits, starts, deletes and resets an audit.
 * InitAsync must run first. It reads the user's permissions and subscribes to the lookup streams.
 * It then builds a new AuditModel or loads an existing one, wraps it in an EditContext, and
 * derives the start, undo, delete and read-only flags. Change handlers for location, template,
 * recurrence and start date alter the shared Audit in place and refresh the user list or the
 * recurrence dates. Save, StartAudit, DeleteAudit and ResetAudit confirm where needed, persist
 * through the audit, team and criteria services, and close the dialog reference stored by
 * InitAsync.
 */
using System.Reactive.Disposables;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Common.Enums;
using static Comet.Common.Enums.RecurrenceEnum;
using Comet.Common.Permissions;
using Comet.DialogSystem;
using Comet.Model.AuditCriteria;
using Comet.Model.AuditFunction;
using Comet.Model.AuditType;
using Comet.Model.AuditVendor;
using Comet.Model.Models.User;
using Comet.Services.Interface;
using Comet.Shared.Services.Interfaces;
using Comet.Utility;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using static System.Reactive.Disposables.Disposable;
using Syncfusion.Blazor.Calendars;
using Syncfusion.Blazor.DropDowns;
using Comet.Model.Audit;
using Comet.Model.AuditTemplate;
using Comet.Model.Location;
using Comet.Shared.Abstractions;
using Comet.Model.AuditSectionQuestionFinding;

namespace Comet.Application.Assured.AuditModal;
public class AuditDialogViewModel : ViewModelBase {
    private const string WarningModalTitle = "Warning";
    /// <summary>
    /// Shown before starting, because StartAndOpenAudit persists the current edits through
    /// CreateAudit and UpdateAudit before opening the audit.
    /// </summary>
    private const string UnsavedChangesMessage = "Any unsaved changes will be saved when starting the audit. Are you sure you want to start the audit?";
    private const string AuditTemplateNotSelectedMessage = "You must select an Audit Template before you can start an Audit.";

    private readonly IAssuredModalUiService assuredModalUiService;
    private readonly IAuditLookupUiService auditLookupUiService;
    private readonly IAuditUiService auditUiService;
    private readonly ClaimsUtility claimsUtility;
    private readonly ILookupUiService lookupUiService;
    private readonly INavigationUiService navigationUiService;

    private readonly IAuditTeamMemberUiService auditTeamUiService;
    private readonly IAuditCriteriaUiService auditCriteriaUiService;
    private readonly IToastUiService toastUiService;



    /// <summary>
    /// Collects the five lookup subscriptions made in SubscribeToLookupDataAndLoad, so that Dispose
    /// releases them together.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();

    private AuditModel? audit;

    private bool canDelete;
    /// <summary>
    /// Set by CheckIfAuditIsParent to the parent text or an empty string; DeleteAudit appends it to
    /// the confirmation only when it is not blank.
    /// </summary>
    private string? deleteWarning;

    private EditContext? editContext;

    private bool isAuditor;
    private bool isSystemAdmin;
    private bool isEdit;

    private bool isLoading;
    private bool isReadOnly;
    private List<AuditCriteriaModel>? auditCriteria;
    private List<AuditFunctionModel>? auditFunctions;
    private List<AuditTemplateModel>? auditTemplates;
    private List<AuditTypeModel>? auditTypes;
    private List<AuditVendorModel>? auditVendors;
    private List<LocationModel>? locations;
    /// <summary>
    /// Stored by InitAsync and closed after a successful save, start, delete or reset, so those
    /// methods rely on InitAsync having run.
    /// </summary>
    private ModalDialogReference? modalDialogReference;
    private bool showStartButton;
    private bool showUndoButton;
    private bool locationSelected;
    private bool templateSelected;
    private bool isRecurrent;
    private List<ModalUserModel>? users;
    /// <summary>
    /// Sent whole to the criteria service on create and update; it holds the loaded criteria IDs in
    /// edit mode.
    /// </summary>
    private List<Guid>? selectedAuditCriteria;
    /// <summary>
    /// Captured once in InitAsync and not updated by OnSelectedLocationIdChanged, so LoadLocations
    /// always queries with the location the audit was opened with, or Guid.Empty when it had none.
    /// </summary>
    private Guid? assignedLocationId;

   
    public AuditDialogViewModel(IAuditUiService auditUiService,
        IAuditLookupUiService auditLookupUiService,
        ILookupUiService lookupUiService,
        IAssuredModalUiService assuredModalUiService,
        ClaimsUtility claimsUtility,
        INavigationUiService navigationUiService,
        IAuditTeamMemberUiService auditTeamUiService,
        IToastUiService toastUiService,
        IJSRuntime jsRuntime,
        IAuditCriteriaUiService auditCriteriaUiService) {
        this.auditUiService = auditUiService;
        this.auditLookupUiService = auditLookupUiService;
        this.lookupUiService = lookupUiService;
        this.assuredModalUiService = assuredModalUiService;
        this.claimsUtility = claimsUtility;
        this.navigationUiService = navigationUiService;
        this.auditTeamUiService = auditTeamUiService;
        this.auditCriteriaUiService = auditCriteriaUiService;
        this.toastUiService = toastUiService;
        // Starts as an empty list so a new audit passes an empty selection, not null, to
        // CreateSelectedAuditCriteriaAsync.
        SelectedAuditCriteria = new List<Guid>();

    }
    
    public AuditModel? Audit {
        get => audit;
        set => SetValue(ref audit, value);
    }

    public List<AuditCriteriaModel>? AuditCriteria {
        get => auditCriteria;
        set => SetValue(ref auditCriteria, value);
    }

    public List<AuditFunctionModel>? AuditFunctions {
        get => auditFunctions;
        set => SetValue(ref auditFunctions, value);
    }

    public List<AuditTemplateModel>? AuditTemplates {
        get => auditTemplates;
        set => SetValue(ref auditTemplates, value);
    }

    public List<AuditTypeModel>? AuditTypes {
        get => auditTypes;
        set => SetValue(ref auditTypes, value);
    }

    public List<AuditVendorModel>? AuditVendors {
        get => auditVendors;
        set => SetValue(ref auditVendors, value);
    }

    public bool CanDelete {
        get => canDelete;
        set => SetValue(ref canDelete, value);
    }

    /// <summary>
    /// Has no check of its own; it returns whatever CheckIfAuditCanDelete stored in CanDelete.
    /// </summary>
    public bool ChildrenNotStarted => CanDelete;

    public EditContext? EditContext {
        get => editContext;
        set => SetValue(ref editContext, value);
    }

    public bool IsAuditor
    {
        get => isAuditor;
        set => SetValue(ref isAuditor, value);
    }

    public bool IsSystemAdmin
    {
        get => isSystemAdmin;
        set => SetValue(ref isSystemAdmin, value);
    }

    public bool IsEdit
    {
        get => isEdit;
        set => SetValue(ref isEdit, value);
    }

    public bool IsLoading {
        get => isLoading;
        set => SetValue(ref isLoading, value);
    }

    public bool IsReadOnly {
        get => isReadOnly;
        set => SetValue(ref isReadOnly, value);
    }

    public List<LocationModel>? Locations {
        get => locations;
        set => SetValue(ref locations, value);
    }

    public bool ShowStartButton {
        get => showStartButton;
        set => SetValue(ref showStartButton, value);
    }

    public bool ShowUndoButton {
        get => showUndoButton;
        set => SetValue(ref showUndoButton, value);
    }

    public bool LocationSelected {
        get => locationSelected;
        set => SetValue(ref locationSelected, value);
    }

    public bool TemplateSelected {
        get => templateSelected;
        set => SetValue(ref templateSelected, value);
    }

    public List<ModalUserModel>? Users {
        get => users;
        set => SetValue(ref users, value);
    }

    public bool IsRecurrent {
        get => isRecurrent;
        set => SetValue(ref isRecurrent, value);
    }

    public List<Guid>? SelectedAuditCriteria {
        get => selectedAuditCriteria;
        set => SetValue(ref selectedAuditCriteria, value);
    }

    public void Dispose() => subscriptionSink?.Dispose();


    /// <summary>
    /// An auditId of Guid.Empty means create mode. Audit must be assigned before the parent, delete
    /// and read-only checks run, because each of them dereferences Audit with the null-forgiving
    /// operator.
    /// </summary>
    public async Task InitAsync(Guid auditId, ModalDialogReference modalDialogReference) {
        IsLoading = true;
        this.modalDialogReference = modalDialogReference;
        IsAuditor = claimsUtility.HasPermissions(AssuredPermissions.ManageAudits);
        IsSystemAdmin = claimsUtility.HasPermissions(PermissionConstants.UserAdminPermissions);
        IsEdit = auditId != Guid.Empty;
        await SubscribeToLookupDataAndLoad();
        AuditModel audit;
        if (!IsEdit) {
            // A new audit starts today with the recurrence end also today, and with an empty team
            // list so that team edits have a list to change.
            audit = new AuditModel {
                PlannedStartDate = DateTime.Today,
                RecurrenceEndDate = DateTime.Today,
                AuditTeam = new List<Guid>()
            };
            EditContext = new EditContext(audit);
        } else {
            audit = await auditUiService.GetByIdAsync(auditId);
            // Team member IDs come from a separate service and are attached before the EditContext
            // is built, so the form sees the full model.
            audit.AuditTeam = await auditTeamUiService.GetTeamMemberIds(audit.AuditId);
            EditContext = new EditContext(audit);

            SelectedAuditCriteria = await auditCriteriaUiService.GetAuditCriteriaIds(audit.AuditId);
        }
        // An existing audit with a template and a location shows both as selected; a new audit
        // starts with neither, since its LocationId is null and its AuditTemplateId is Guid.Empty.
        LocationSelected = audit.LocationId.HasValue;
        TemplateSelected = audit.AuditTemplateId != Guid.Empty;
        if (LocationSelected) {
            // The offered users depend on both the location and the template's inspection type;
            // the Guid.Empty fallback is not reached here because LocationSelected is true.
            var users = await lookupUiService.GetAuditModalUsersAsync(audit.LocationId ?? Guid.Empty,
                audit.AuditTemplate?.InspectionType);
            Users = users;
        }

        assignedLocationId = audit.LocationId;
        Audit = audit;
        // Undo is offered only in edit mode, because CanUndo inspects the Findings and
        // ReviewAndApprovals of a loaded audit.
        ShowUndoButton = IsEdit && CanUndo();

        // CheckIfAuditIsParent also sets deleteWarning and ShowStartButton, which DeleteAudit and
        // the dialog use later.
        await CheckIfAuditIsParent();
        await CheckIfAuditCanDelete();
        await LoadLocations();
        CheckIfAuditIsReadOnly();
        IsLoading = false;
    }

    /// <summary>
    /// The handlers are registered before the lookup service's InitAsync is awaited, so values it
    /// publishes while loading reach this view model.
    /// </summary>
    private async Task SubscribeToLookupDataAndLoad() {
        subscriptionSink.Add(auditLookupUiService.AuditCriteria.Subscribe(OnNextAuditCriteria));
        subscriptionSink.Add(auditLookupUiService.AuditFunctions.Subscribe(OnNextAuditFunctions));
        subscriptionSink.Add(auditLookupUiService.AuditTemplates.Subscribe(OnNextAuditTemplates));
        subscriptionSink.Add(auditLookupUiService.AuditTypes.Subscribe(OnNextAuditTypes));
        subscriptionSink.Add(auditLookupUiService.AuditVendors.Subscribe(OnNextAuditVendors));
        await auditLookupUiService.InitAsync();
    }
    /// <summary>
    /// Ignored until InitAsync has set Audit.
    /// </summary>
    public async Task OnSelectedLocationIdChanged(Guid? value) {
        if (Audit is null)
            return;

        Audit!.LocationId = value;
        // Both null and Guid.Empty count as clearing the location.
        if (value != null && value != Guid.Empty) {
            LocationSelected = true;
            // The inspection type comes from the lookup template matching Audit.AuditTemplateId;
            // when none matches, null is passed to the user query.
            var template = AuditTemplates?.FirstOrDefault(t => t.AuditTemplateId == Audit.AuditTemplateId);
            var users = await lookupUiService.GetAuditModalUsersAsync(Audit.LocationId!.Value, template?.InspectionType);
            Users = users;
            // Clears the assigned user when the new list does not contain them; All on an empty
            // list is true, so an empty result also clears the user.
            if (Users.All(x => x.UserId != Audit.UserId)) {
                Audit.UserId = null;
            }
        }
        else {
            LocationSelected = false;
            Users = new List<ModalUserModel>();
            // With no location, the team is emptied along with the user list.
            Audit.AuditTeam?.Clear();
        }

        // Notifying the EditContext makes validation re-run for LocationId after it is changed in
        // code.
        var fieldIdentifier = EditContext!.Field(nameof(AuditModel.LocationId));
        EditContext.NotifyFieldChanged(fieldIdentifier);
    }

    private void OnNextAuditCriteria(List<AuditCriteriaModel> auditCriteria) => AuditCriteria = auditCriteria;

    private void OnNextAuditFunctions(List<AuditFunctionModel> auditFunctions) => AuditFunctions = auditFunctions;

    private void OnNextAuditTemplates(List<AuditTemplateModel> auditTemplates) => AuditTemplates = auditTemplates;

    private void OnNextAuditTypes(List<AuditTypeModel> auditTypes) => AuditTypes = auditTypes;

    private void OnNextAuditVendors(List<AuditVendorModel> auditVendors) => AuditVendors = auditVendors;

    public async Task CheckIfAuditIsParent() {
        bool isParent = await auditUiService.IsParentAsync(Audit!.AuditId);
        deleteWarning = isParent
            ? "Please note that deleting a parent audit is not possible when it has children that are open or completed. Any planned or overdue audits will be deleted, but the open and completed audits will not be changed."
            : "";
        // Start is offered only for an audit that is not a parent and has no StartDate yet.
        ShowStartButton = !isParent && IsUnstarted();
    }

    public async Task CheckIfAuditCanDelete() {
        bool canDelete = await auditUiService.CanParentDeleteAsync(Audit!.AuditId);
        if (canDelete) {
            CanDelete = true;
        }
        else {
            CanDelete = false;
        }
    }

    /// <summary>
    /// An audit with a ParentId opens read-only; any other audit is editable.
    /// </summary>
    public void CheckIfAuditIsReadOnly() {
        IsReadOnly = false;
        if (Audit!.ParentId.HasValue) {
            IsReadOnly = true;
        }
    }

    /// <summary>
    /// The item text "None" means not recurrent; the text is passed on unchanged, so it must match
    /// a case label in OnRecurrenceSelect.
    /// </summary>
    public void OnSelectedRecurrenceChanged(SelectEventArgs<string> eventArgs) {
        IsRecurrent = eventArgs.ItemData != "None";
        OnRecurrenceSelect(eventArgs.ItemData, Audit!.PlannedStartDate);
    }

    /// <summary>
    /// The template itself is not written to Audit here; only the flag and the user list change.
    /// </summary>
    public async Task OnSelectedTemplateChanged(AuditTemplateModel? template) {
        // A null template counts as no selection, so TemplateSelected becomes false when the
        // selection is cleared.
        TemplateSelected = template != null && template.AuditTemplateId != Guid.Empty;
        // Without a location there is no user list to refresh, so only TemplateSelected changes.
        if (Audit!.LocationId is null)
            return;
        var users = await lookupUiService.GetAuditModalUsersAsync(Audit!.LocationId!.Value, template?.InspectionType);
        Users = users;
        if (Users.All(x => x.UserId != Audit.UserId)) {
            Audit.UserId = null;
        }
    }

    /// <summary>
    /// Converts the current Recurrence enum value to its name so that the same string switch
    /// recomputes the dates from the newly picked start date.
    /// </summary>
    public void OnStartDateChanged(SelectedEventArgs<DateTime> eventArgs) =>
        OnRecurrenceSelect(Enum.GetName(typeof(Recurrence), Audit!.Recurrence)!, eventArgs.Value);

    /// <summary>
    /// Sets MinimumRecurrenceDate to one interval after date and moves RecurrenceEndDate forward to
    /// at least that. Example with start D and Weekly: the minimum becomes D+7, an end of D+3
    /// becomes D+7, and an end of D+30 is kept. An unmatched string changes nothing except the null
    /// fill below.
    /// </summary>
    public void OnRecurrenceSelect(string recurrence, DateTime date) {
        // A null end date is first set to date, so the .Value reads in the cases below cannot
        // fail.
        Audit!.RecurrenceEndDate ??= date;
        switch (recurrence) {
            case "None":
                Audit.MinimumRecurrenceDate = date;
                Audit.RecurrenceEndDate = CheckDates(Audit.RecurrenceEndDate.Value, date);
                break;
            case "Daily":
                Audit.MinimumRecurrenceDate = date.AddDays(1);
                Audit.RecurrenceEndDate = CheckDates(Audit.RecurrenceEndDate.Value, date.AddDays(1));
                break;
            case "Weekly":
                Audit.MinimumRecurrenceDate = date.AddDays(7);
                Audit.RecurrenceEndDate = CheckDates(Audit.RecurrenceEndDate.Value, date.AddDays(7));
                break;
            case "Monthly":
                // AddMonths clamps to the last valid day, so the 31st plus one month can fall on
                // the 30th or earlier.
                Audit.MinimumRecurrenceDate = date.AddMonths(1);
                Audit.RecurrenceEndDate = CheckDates(Audit.RecurrenceEndDate.Value, date.AddMonths(1));
                break;
            case "Quarterly":
                Audit.MinimumRecurrenceDate = date.AddMonths(3);
                Audit.RecurrenceEndDate = CheckDates(Audit.RecurrenceEndDate.Value, date.AddMonths(3));
                break;
            case "HalfYearly":
                Audit.MinimumRecurrenceDate = date.AddMonths(6);
                Audit.RecurrenceEndDate = CheckDates(Audit.RecurrenceEndDate.Value, date.AddMonths(6));
                break;
            case "Yearly":
                Audit.MinimumRecurrenceDate = date.AddYears(1);
                Audit.RecurrenceEndDate = CheckDates(Audit.RecurrenceEndDate.Value, date.AddYears(1));
                break;
        }
    }
    /// <summary>
    /// Returns the later of the two dates; when they are equal, currentDate is returned.
    /// </summary>
    public DateTime CheckDates(DateTime currentDate, DateTime newDate) {
        return currentDate < newDate ? newDate : currentDate;
    }

    public async Task Save() {
        // When validation fails, the method returns before IsLoading is set, so the dialog stays
        // usable.
        if (!EditContext!.Validate())
            return;
        IsLoading = true;
        if (!IsEdit) {
            await CreateAudit();
            modalDialogReference!.Close();
        }
        else if (Audit!.IsParent) {
            if (await assuredModalUiService.ConfirmYesNoAsync(WarningModalTitle, "You have made changes to a Parent Audit, this will overwrite all Child Audits that have not been started.  Do you want to continue?")) {
                await UpdateAudit();
                modalDialogReference!.Close();
            }
            else {
                // On refusal, the edited Audit is kept but wrapped in a fresh EditContext, which
                // clears tracked field state, and loading is turned off so the dialog stays open.
                EditContext = new EditContext(Audit);
                IsLoading = false;
            }
        }
        else {
            await UpdateAudit();
            modalDialogReference!.Close();
        }
    }

    /// <summary>
    /// The template check comes first because an audit cannot start without one, even when the rest
    /// of the form is valid.
    /// </summary>
    public async Task StartAudit() {
        if (Audit!.AuditTemplateId == Guid.Empty) {
            await ShowTemplateNotSelectedMessageBox();
            return;
        }

        if (!EditContext!.Validate())
            return;

        if (!await assuredModalUiService.ConfirmYesNoAsync(WarningModalTitle, UnsavedChangesMessage))
            return;
        IsLoading = true;
        await StartAndOpenAudit();
    }

    public async Task CreateAudit() {
        // A non-recurrent audit is stored without an end date.
        if (Audit!.Recurrence == Recurrence.None) {
            Audit.RecurrenceEndDate = default(DateTime?);
        }
        // The team is read before the create call because Audit is replaced by the model the
        // service returns.
        var auditTeam = Audit.AuditTeam;
        Audit = await auditUiService.CreateAuditAsync(Audit);

        // Team and criteria are written only after the created audit comes back with its AuditId.
        if (Audit != null) {
            await auditTeamUiService.CreateAuditTeam(Audit.AuditId, auditTeam);
            await auditCriteriaUiService.CreateSelectedAuditCriteriaAsync(Audit.AuditId, SelectedAuditCriteria);
        }
    }

    public async Task UpdateAudit() {
        if (Audit!.Recurrence == Recurrence.None) {
            Audit.RecurrenceEndDate = default(DateTime?);
        }
        var auditTeam = Audit.AuditTeam;
        // The audit, its team and its criteria are saved in three separate calls, in this order.
        await auditUiService.UpdateAuditAsync(Audit);
        await auditTeamUiService.UpdateAuditTeam(Audit.AuditId, auditTeam);
        await auditCriteriaUiService.UpdateSelectedAuditCriteriaAsync(Audit.AuditId, SelectedAuditCriteria);
    }

    public async Task DeleteAudit() {
        string message = $"Are you sure you want to delete the Audit {Audit!.Title}?";
        // Only parent audits carry a warning, so for other audits the message ends with the audit
        // title.
        if (!string.IsNullOrWhiteSpace(deleteWarning))
            message += $" {deleteWarning} ";
        if (!await assuredModalUiService.ConfirmYesNoAsync(WarningModalTitle, message))
            return;
        if (Audit.Recurrence == Recurrence.None) {
            Audit.RecurrenceEndDate = default(DateTime?);
        }
        var isDeleted = await auditUiService.DeleteAuditAsync(Audit.AuditId);
        // The dialog closes and the toast appears only when the service reports the deletion;
        // otherwise the dialog stays open.
        if (isDeleted) {
            modalDialogReference!.Close();
            toastUiService.ShowToast("Audit deleted", "The audit was deleted successfully", ToastEnum.ToastStyle.Success);
        }
    }

    public async Task ResetAudit() {
        string message = $"Are you sure you want to reset Audit {Audit!.Title}? This cannot be undone and will remove all data created in the audit";
        if (!await assuredModalUiService.ConfirmYesNoAsync(WarningModalTitle, message))
            return;

        // After the confirmation, the service call and the close run with no result check.
        await auditUiService.ResetAuditAsync(Audit.AuditId);

        modalDialogReference!.Close();
    }

    /// <summary>
    /// Recurrent audits get the class without "enabled".
    /// </summary>
    public string ButtonStyle() {
        return IsRecurrent ? "start-audit-btn" : "start-audit-btn enabled";
    }

    /// <summary>
    /// Undo is allowed only when every condition holds. The audit has started, the user holds the
    /// ResetAudit permission, and no finding has an investigation or a positive action count. The
    /// status must also be outside Requested, Submitted and Closed, and there must be no review or
    /// approval entries.
    /// </summary>
    private bool CanUndo() {
        var isCorrectState = !IsUnstarted();
        var hasPermissions = claimsUtility.HasPermissions(AssuredPermissions.ResetAudit);
        var notInInvestigation = !Audit!.Findings.Any(x => x.InvestigationId.HasValue);
        var hasNoUnvoidedActions = !Audit.Findings.Any(x => x.AssuredActionsCount > 0);
        var isNoLongerEditable = Audit.Status != AuditStatusEnum.Status.Requested
                                 && Audit.Status != AuditStatusEnum.Status.Submitted
                                 && Audit.Status != AuditStatusEnum.Status.Closed;
        var hasReviewAndApprovals = Audit.ReviewAndApprovals.Any();
        return isCorrectState
               && hasPermissions
               && notInInvestigation
               && hasNoUnvoidedActions
               && isNoLongerEditable
               && !hasReviewAndApprovals;

    }

    private Task ShowTemplateNotSelectedMessageBox() {
        return assuredModalUiService.MessageBox(WarningModalTitle, AuditTemplateNotSelectedMessage);
    }

    /// <summary>
    /// Saves first when the audit is new, so an AuditId exists. The team from the dialog is then
    /// kept, the status is set to Open with the current time, everything is persisted, and the
    /// dialog navigates to the started audit.
    /// </summary>
    private async Task StartAndOpenAudit() {
        var auditTeam = Audit!.AuditTeam;
        // A new audit has no AuditId yet, so it is created first; CreateAudit replaces Audit with
        // the returned model.
        if (Audit!.AuditId == Guid.Empty) {
            await CreateAudit();
        }

        // Keeps the in-dialog team before UpdateAudit, which writes that team back.
        Audit!.AuditTeam = auditTeam;
        Audit.Status = AuditStatusEnum.Status.Open;
        // Local time is recorded as the start time before the update.
        Audit.StartDate = DateTime.Now;
        await UpdateAudit();
        modalDialogReference!.Close();
        // The dialog closes before navigation; forceReload is passed so the opened audit view
        // loads afresh.
        navigationUiService.NavigateToAudit(Audit.AuditId, forceReload: true);
    }

    /// <summary>
    /// An audit counts as unstarted exactly while StartDate is null.
    /// </summary>
    private bool IsUnstarted() {
        return !Audit!.StartDate.HasValue;
    }

    private async Task LoadLocations() => Locations = await lookupUiService.GetLocationsForModal(assignedLocationId ?? Guid.Empty);
}
