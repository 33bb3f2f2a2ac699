/*
 * Backs the case page toolbar by copying each non-null case from the current-case stream into
 * flags, labels and a tooltip, which then decide which buttons are enabled and what each dialog is
 * allowed to do. Call InitAsync first: it subscribes to the stream and loads the risk-matrix
 * snapshot that the update dialog later uses, and Dispose ends that subscription. Every incoming
 * case queues a background check of the risk matrix, and that check recomputes RamUpdateAvailable
 * and the tooltip. Toolbar actions open modals, save the name, toggle deletion or download a
 * report, and all of them use the caseId taken from the latest case.
 */
using System.Collections.Generic;
using System.Reactive.Disposables;
using Comet.Common;
using Comet.Common.Enums;
using Comet.Model.Models.Case;
using Comet.Model.RiskMatrix;
using Comet.Services.Interface;
using Comet.Shared;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Comet.UiServices.Interface;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Navigations;
using System;
using System.Threading.Tasks;
using Comet.Application.IncidentManagement.Admin.RiskMatrix;
using Comet.Common.Settings;
using Comet.Resources.Common;
using Microsoft.Extensions.Options;
using System.Text.RegularExpressions;
using Comet.Resources.IncidentManagementModule.Workflow;
using Comet.Resources.IncidentManagementModule.Workflow.Toolbar;
using Comet.Common.Permissions;

namespace Comet.Application.IncidentManagement.Workflow.Toolbar;

using Toolbar = Comet.Resources.IncidentManagementModule.Workflow.Toolbar.Toolbar;
using Common = Comet.Resources.Common.Common;

public class CaseToolbarViewModel : ViewModelBase, IDisposable
{
    private readonly ICaseStateUiService _caseStateUiService;
    private readonly ICaseCommentUiService _caseCommentUiService;
    private readonly ICometModalUiService _cometModalUiService;
    private readonly INavigationUiService _navigationUiService;
    private readonly IToastUiService _toastUiService;
    private readonly IIncidentManagementModalUiService _incidentManagementModalUiService;
    private readonly ICaseAttachmentsUiService _caseAttachmentsUiService;
    private readonly IJSRuntime _jsRuntime;
    private readonly IBackgroundTaskService _backgroundTaskService;
    
    /// <summary>
    /// Holds the same object the stream delivered, so UpdateCaseNameAsync changes that case's Name
    /// in place before saving it.
    /// </summary>
    private CaseModel caseModel;
    /// <summary>
    /// Loaded once in InitAsync and not reloaded when a new case arrives, so the update dialog
    /// always gets this first snapshot.
    /// </summary>
    private RiskMatrixCaseSnapshotModel _caseSnapshotUpdate;
    private List<ScoreViewModel> _scores;
    private bool caseLoaded;
    private string caseName;
    private bool isComplete;
    private bool isImAdmin;
    private bool isImWritePermission;
    private bool isImReadPermission;
    private bool pdfPrint;
    /// <summary>
    /// True when the case has an InvestigationId that is neither null nor Guid.Empty; it is set
    /// separately from the Investigation status.
    /// </summary>
    public bool isSentForInvestigation;
    private Guid caseId;
    private bool isDeleted;
    private bool isArchived;
    private readonly CompositeDisposable subscriptionSink = new();
    private string deleteRestoreString;
    private string reportButtonString = Toolbar.Report;
    /// <summary>
    /// A readonly copy of the write permission. IsEdit, the attachments dialog and the chatbox read
    /// this copy, while the risk-matrix button logic reads the settable IsImWritePermission
    /// property.
    /// </summary>
    private readonly bool hasImWritePermission;
    private bool canAddAttachments;
    /// <summary>
    /// In each list, index 0 is the MIME type and index 1 is the file extension, and GenerateReport
    /// depends on that order.
    /// </summary>
    private readonly List<string> wordDoc = new() { "application/msword", ".docx" };
    private readonly List<string> pdf = new() { "application/pdf", ".pdf" };
    private bool isEditing;
    private bool ramUpToDate;
    private DateTimeOffset snapshotDateTime;
    private bool isRamComplete;
    private string ramUpdateButtonTooltipText;
    private bool riskMatrixValid;

    public CaseToolbarViewModel(ICaseStateUiService caseStateUiService, 
        ICaseCommentUiService caseCommentUiService,
        ICometModalUiService cometModalUiService,
        IIncidentManagementModalUiService incidentManagementModalUiService,
        ICaseAttachmentsUiService caseAttachmentsUiService,
        INavigationUiService navigationUiService,
        IToastUiService toastUiService,
        IJSRuntime jsRuntime,
        Utility.ClaimsUtility claimsUtility,
        IOptionsMonitor<CometSettings> cometSettings,
        IBackgroundTaskService backgroundTaskService)
    {
        _caseStateUiService = caseStateUiService;
        _caseCommentUiService = caseCommentUiService;
        _cometModalUiService = cometModalUiService;
        _incidentManagementModalUiService = incidentManagementModalUiService;
        _caseAttachmentsUiService = caseAttachmentsUiService;
        _navigationUiService = navigationUiService;
        _toastUiService = toastUiService;
        _jsRuntime = jsRuntime;

        IsImAdmin = claimsUtility.HasPermissions(IncidentManagementPermissions.Administrator);
        isImWritePermission = claimsUtility.HasPermissions(IncidentManagementPermissions.Write);
        hasImWritePermission = claimsUtility.HasPermissions(IncidentManagementPermissions.Write);
        isImReadPermission = claimsUtility.HasPermissions(IncidentManagementPermissions.Read);
        // Read once through CurrentValue, so a later change to the settings does not switch this
        // instance between PDF and Word.
        pdfPrint = cometSettings.CurrentValue.ReportPdf;
        _backgroundTaskService = backgroundTaskService;
    }
    
    public CaseModel CaseModel
    {
        get => caseModel;
        set => SetValue(ref caseModel, value);
    }
    
    public bool CaseLoaded
    {
        get => caseLoaded;
        set => SetValue(ref caseLoaded, value);
    }
    
    public string CaseName
    {
        get => caseName;
        set => SetValue(ref caseName, value);
    }

    public bool IsImAdmin
    {
        get => isImAdmin;
        set => SetValue(ref isImAdmin, value);
    }

    public bool IsImWritePermission
    {
        get => isImWritePermission;
        set => SetValue(ref isImWritePermission, value);
    }

    public bool IsImReadPermission
    {
        get => isImReadPermission;
        set => SetValue(ref isImReadPermission, value);
    }
    
    public string DeleteRestoreString
    {
        get => deleteRestoreString;
        set => SetValue(ref deleteRestoreString, value);
    }

    public string ReportButtonString
    {
        get => reportButtonString;
        set => SetValue(ref reportButtonString, value);
    }

    public bool IsEditing
    {
        get => isEditing;
        set => SetValue(ref isEditing, value);
    }

    /// <summary>
    /// True when the latest risk-matrix audit log is newer than the snapshot; the backing field is
    /// ramUpToDate.
    /// </summary>
    public bool RamUpdateAvailable
    {
        get => ramUpToDate;
        set => SetValue(ref ramUpToDate, value);
    }

    public string RamUpdateButtonTooltipText
    {
        get => ramUpdateButtonTooltipText;
        set { SetValue(ref ramUpdateButtonTooltipText, value); }
    }

    /// <summary>
    /// Reads CaseModel, so it needs a non-null case to have arrived from the stream first.
    /// </summary>
    public bool IsEdit => CaseModel.Status != CaseStatusEnum.Status.Complete
                                 && CaseModel.Status != CaseStatusEnum.Status.Investigation
                                 && !CaseModel.IsDeleted
                                 && !CaseModel.IsArchived
                                 && hasImWritePermission;

    public DateTimeOffset SnapshotDateTime
    {
        get => snapshotDateTime;
        set => SetValue(ref snapshotDateTime, value);
    }

    public bool ShowCaseTeamButton => CaseModel.Private; 

    public void Dispose() => subscriptionSink.Dispose();

    public async Task InitAsync()
    {
        // The subscription goes into the sink so that Dispose unsubscribes it.
        subscriptionSink.Add(_caseStateUiService.CurrentCase.Subscribe(OnNextCurrentCase));
        _caseSnapshotUpdate = await _caseStateUiService.GetRiskMatrixUpdateSnapshot();
    }

    private async Task IsRamUpToDate()
    {
        var latestAuditLog = await _caseStateUiService.GetLatestRamAuditLog();

        riskMatrixValid = await _caseStateUiService.ValidateRiskMatrix();
        SnapshotDateTime = _caseStateUiService.GetSnapshotCreated();
        
        // This is a lifted comparison: with no audit log the result is false, so no update is
        // offered. For example, a log created at 10:05 against a snapshot taken at 10:00 gives
        // true. Only the snapshot's DateTime part is compared, without its offset.
        RamUpdateAvailable = latestAuditLog?.Created > SnapshotDateTime.DateTime;
        // Recomputed here because the tooltip set in OnNextCurrentCase used the values from before
        // this check.
        RamButtonTooltipText();
    }
    
    private void OnNextCurrentCase(CaseModel incomingCurrentCase)
    {
        // A null value is ignored, so the toolbar keeps showing the previous case.
        if (incomingCurrentCase != null)
        {
            CaseModel = incomingCurrentCase;
            CaseName = incomingCurrentCase.Name;
            isComplete = incomingCurrentCase.Status == CaseStatusEnum.Status.Complete;
            isSentForInvestigation = (incomingCurrentCase.InvestigationId != null && incomingCurrentCase.InvestigationId != Guid.Empty);
            caseId = incomingCurrentCase.CaseId;
            isDeleted = incomingCurrentCase.IsDeleted; 
            isArchived = incomingCurrentCase.IsArchived;
            // The label follows IsDeleted, and SelectDialog uses the same flag to turn the
            // "delete" option into a restore.
            DeleteRestoreString = incomingCurrentCase.IsDeleted ? Toolbar.RestoreCase : Toolbar.DeleteCase;
            // Shows Report when the status is Complete or Investigation and DraftReport otherwise.
            // DownloadReport decides "draft" from InvestigationId and isComplete, not from this
            // status.
            ReportButtonString = incomingCurrentCase.Status == CaseStatusEnum.Status.Complete 
                                 || incomingCurrentCase.Status == CaseStatusEnum.Status.Investigation ? Toolbar.Report : Toolbar.DraftReport;

            // A case whose id is Guid.Empty counts as not loaded.
            CaseLoaded = caseId != Guid.Empty;
            // The RAM check runs on the background task service, so the tooltip set on the next
            // line uses riskMatrixValid and RamUpdateAvailable from the previous check until the
            // check finishes and recomputes it; on the first case these are still false.
            _backgroundTaskService.QueueTask(() => IsRamUpToDate());
            RamButtonTooltipText();
        }
    }
    
    /// <summary>
    /// The checks run in priority order and the first match wins. For example, a user without write
    /// permission on a deleted case sees the WritePermission text, not the Deleted text.
    /// RAMUpToDate is used only when no other condition applies.
    /// </summary>
    public void RamButtonTooltipText()
    {
        if (RamButtonEnabled)
        {
            RamUpdateButtonTooltipText = Toolbar.RAMUpdateAvailable;
            return;
        }
        if (!IsImWritePermission)
        {
            RamUpdateButtonTooltipText = Toolbar.WritePermission;
            return;
        }
        if (!riskMatrixValid)
        {
            RamUpdateButtonTooltipText = Toolbar.RAMIncomplete;
            return;
        }
        if (isComplete)
        {
            RamUpdateButtonTooltipText = Toolbar.ClosedMes;
            return;

        }
        if (isDeleted)
        {
            RamUpdateButtonTooltipText = Toolbar.DeletedMes;
            return;

        }
        if (isArchived)
        {
            RamUpdateButtonTooltipText = Toolbar.ArchivedMes;
            return;
        }
        if (isSentForInvestigation)
        {
            RamUpdateButtonTooltipText = Toolbar.Investigation;
            return;
        }

        RamUpdateButtonTooltipText = Toolbar.RAMUpToDate;
    }
    
    public async Task SelectDialog(string menuOption)
    {
        // The menu has one delete entry that flips direction, so for a deleted case it opens the
        // restore dialog. Any option not listed in the switch does nothing.
        if (menuOption == "delete")
        {
            menuOption = isDeleted ? "restore" : "delete";
        }

        switch (menuOption)
        {
            case "audit":
                await ShowCaseAuditLog();
                break;
            case "chatbox":
                await ShowChatboxModal();
                break;
            case "caseteam":
                await ShowCaseTeamModal(IsEdit);
                break;
            case "delete":
                await ShowDeleteCaseModal();
                break;
            case "restore":
                await ShowRestoreCaseModal();
                break;
        }
    }
    
    private async Task ShowCaseTeamModal(bool isEdit)
    {
        // Passes !isEdit, so the modal receives true whenever the case cannot be edited.
        await _incidentManagementModalUiService.ShowCaseTeamModal(caseId, !isEdit);
    }
    
    /// <summary>
    /// Resets CaseName from the model so that text left over from an earlier edit is not shown.
    /// </summary>
    public void EnableEdit()
    {
        IsEditing = true;
        CaseName = CaseModel.Name;
    }

    public void CancelEdit()
    {
        CaseName = CaseModel.Name;
        IsEditing = false;
    }
    
    /// <summary>
    /// Blank names and names over 512 characters are rejected with a warning toast, and editing
    /// stays on in both cases so the user can correct the text. IsEditing is cleared only after a
    /// successful save.
    /// </summary>
    public async Task UpdateCaseNameAsync()
    {
        if (!string.IsNullOrWhiteSpace(CaseName))
        {
            if (CaseName.Length <= 512)
            {
                CaseModel.Name = CaseName;
                // Passes the caseModel field, which is the same object as CaseModel, after its
                // Name has been updated.
                await _caseStateUiService.UpdateCaseAsync(caseModel);
                IsEditing = false;
            }
            else
            {
                _toastUiService.ShowError(Common.Warning, Toolbar.Characters);
            }

        }
        else
        {
            _toastUiService.ShowError(Common.Warning, Toolbar.CaseEmpty);
        }
    }

    public async Task ShowCaseAttachmentsDialog()
    {
        // The flag passed to the modal ends up true when the user lacks write permission or the
        // case is sent for investigation, complete, deleted or archived.
        var isDisabled = hasImWritePermission && !isSentForInvestigation 
                                              && !isComplete && !isDeleted && !isArchived;

        await _incidentManagementModalUiService.ShowCaseAttachmentsModal(caseId, _caseAttachmentsUiService, !isDisabled);
    }

    public async Task ShowCreateCaseActionDialog()
    {
        await _cometModalUiService.ShowCreateCaseActionModal(caseId);
    }
    
    public async Task ShowUpdateRiskMatrixDialog()
    {
        var res = await _incidentManagementModalUiService.ShowUpdateRiskMatrixModal(_caseSnapshotUpdate);
        
        // A true result hides the update offer. The tooltip is recomputed whatever the result was.
        if(res.GetResult<bool>())
        {
            RamUpdateAvailable = false;
        }

        RamButtonTooltipText();
    }

    private async Task ShowCaseAuditLog()
    {
        await _cometModalUiService.ShowCaseAuditLogModal(caseId);
    }
    
    private async Task ShowChatboxModal()
    {
        // The flag passed to the modal is true when the user lacks write permission or the case is
        // complete; the deleted and archived states are not checked here.
        var isDisabled = hasImWritePermission && !isComplete;
        await _cometModalUiService.ShowChatboxModal(_caseCommentUiService, caseId, !isDisabled);
    }
    
    private async Task ShowDeleteCaseModal()
    {
        var isSure = await _cometModalUiService.ConfirmYesNoAsync(Toolbar.DeleteCase,
            Toolbar.ConfirmDeleteCase);
        
        if (isSure)
        {
            // Delete and restore both call this same toggle, and the direction depends on
            // SelectDialog having routed the request by isDeleted.
            await _caseStateUiService.ToggleDeleteCase(caseId);
            _toastUiService.ShowToast(Toolbar.Deleted, 
                Toolbar.DeleteConfirmed, 
                ToastEnum.ToastStyle.Success);
            // After a successful toggle the user leaves the case page, so the toolbar state is
            // never refreshed for the deleted case.
            _navigationUiService.NavigateToIncidentManagementDashboard();
        }
    }

    private async Task ShowRestoreCaseModal()
    {
        var isSure = await _cometModalUiService.ConfirmYesNoAsync(Toolbar.RestoreCase,
            Toolbar.ConfirmRestoreCase);

        if (isSure)
        {
            // Like the delete path, this toggles the deleted state and then navigates back to the
            // dashboard.
            await _caseStateUiService.ToggleDeleteCase(caseId);
            _toastUiService.ShowToast(Toolbar.Restored, 
                Toolbar.RestoreConfirmed, 
                ToastEnum.ToastStyle.Success);
            _navigationUiService.NavigateToIncidentManagementDashboard();
        }
    }
    
    public async Task GenerateReport(List<string> type, bool draft)
    {
        // A null result shows an error toast and nothing is downloaded.
        var bytes = await _caseStateUiService.LoadCaseReportById(caseId);

        if (bytes != null)
        {
            // Uses the caseName field, which during an edit holds the unsaved text. Every
            // character outside a-z, A-Z, 0-9 and underscore is removed, so "Fire at Bay 3"
            // becomes "FireatBay3".
            var str1 = Regex.Replace(caseName, "[^a-zA-Z0-9_]+", "");
            // Uses the local time and the current culture's month abbreviation, giving a name such
            // as COMET_Case_FireatBay3_ followed by the day, month abbreviation and year.
            var dateString = "COMET_Case_" + str1 + "_" + DateTime.Now.ToString("ddMMMyyyy");

            dateString = draft ? dateString + "_Draft" : dateString;
            // Appends the extension after the optional _Draft suffix, which produces a name like
            // ..._Draft.pdf.
            dateString += type[1];

            // Relies on a page-level JavaScript function named downloadFromByteArray that takes
            // the bytes, the file name and the MIME type from index 0.
            await _jsRuntime.InvokeVoidAsync("downloadFromByteArray", bytes, dateString, type[0]);
        }
        else
        {
            _toastUiService.ShowToast(Toolbar.ReportError, Toolbar.ReportErrorMes, ToastEnum.ToastStyle.Error);
        }
    }

    public async Task DownloadReport()
    {
        // A report counts as a draft unless the case has been sent for investigation or is
        // complete.
        var draft = !isSentForInvestigation && !isComplete;
        
        if (pdfPrint)
        {
            await GenerateReport(pdf, draft);
        }
        else
        {
            await GenerateReport(wordDoc, draft);
        }
    }

    /// <summary>
    /// Every condition must hold. RamButtonTooltipText checks this first and only shows a reason
    /// when it is false.
    /// </summary>
    public bool RamButtonEnabled =>
        !isComplete && !isSentForInvestigation && !isDeleted && !isArchived && RamUpdateAvailable
        && riskMatrixValid && IsImWritePermission;
}
