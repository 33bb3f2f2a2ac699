/*
 * Backs the administration settings page: it loads stored setting values and report-template state
 * through the PDF settings service, exposes them as bindable properties, and sends back only the
 * values that changed. InitAsync subscribes to the settings stream and registers with the
 * pending-change service before it loads anything, so every list the stream emits reaches
 * OnNextSettings, which refreshes the template-uploaded flags. Stored values flow through
 * BindSettingValues into the properties and are kept in originalValues. That copy is the baseline
 * for SaveChangesAsync, which compares current values against it and then rebinds the server's
 * reply, and for CancelChanges. Dispose releases the subscription and the registration together.
 */
using System.Reactive.Disposables;
using Comet.Common.Enums;
using Comet.Common.Extensions;
using Comet.Common.Settings;
using Comet.Model.Models.Setting;
using Comet.Model.PdfSetting;
using Comet.Services.Interface;
using Comet.Shared;
using Comet.Shared.Abstractions;
using Comet.Shared.Components.Uploader;
using Comet.Shared.Services.Interfaces;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Options;
using Syncfusion.Blazor.Buttons;

namespace Comet.Application.Administration.Settings;

/// <summary>
/// Implements IPendingChangeSource so the pending-change service can ask whether tracked edits are
/// still unsaved; InitAsync must run before use, since originalValues is null until then.
/// </summary>
public class SettingsViewModel : ViewModelBase, IDisposable, IPendingChangeSource
{
    private bool isAssured;
    private bool isIncidentManagement;
    private bool configAndPdfSettingsLoaded;
    private bool fullReportTemplateUploaded;
    private bool fullReportPrivateTemplateUploaded;
    private bool cometLiteReportPrivateTemplateUploaded;
    private bool summaryReportTemplateUploaded;
    private bool cometLiteReportTemplateUploaded;
    private bool auditReportTemplateUploaded;
    private bool termsOfReferenceTemplateUploaded;
    private bool mandatorySidTileReview;
    private bool mandatoryCometFactorEvidenceReview;
    private bool mandatoryBarrierEvaluation;
    private bool uniqueAssignmentOfBarriersAndChanges;
    private bool addGroupUsers;
    private bool loginNotificationEnabled;
    private bool actionNotificationsEnabled;
    private bool systemAdminAccessToLp;
    private bool caseReportTemplateUploaded;
    private string loginNotificationMessage;
    private DateTime? actionNotificationScheduleTime;
    private DayOfWeek? actionNotificationWeeklyScheduleDay;
    private bool caseApproval;
    private bool investigationApproval;
    private bool investigationReview;
    private bool thirdPartyCometFactorOptOut;
    private readonly IOptionsMonitor<CometSettings> cometSettings;
    private readonly IPdfSettingsUiService pdfSettingsUiService;
    private readonly IPendingChangeUiService pendingChangeUiService;
    private readonly ICometModalUiService cometModalUiService;
    /// <summary>
    /// Holds both the PdfSettings subscription and the pending-change registration, so a single
    /// Dispose call ends both.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();
    /// <summary>
    /// Last values loaded or saved; it is the baseline that GetUpdatedValues compares against and
    /// that CancelChanges restores, and it is replaced after each successful save.
    /// </summary>
    private SettingCollection originalValues;

    public SettingsViewModel(IOptionsMonitor<CometSettings> cometSettings, IPdfSettingsUiService pdfSettingsUiService, IPendingChangeUiService pendingChangeUiService, ICometModalUiService cometModalUiService)
    {
        this.cometSettings = cometSettings;
        this.pdfSettingsUiService = pdfSettingsUiService;
        this.pendingChangeUiService = pendingChangeUiService;
        this.cometModalUiService = cometModalUiService;

        // Week days listed Monday first for the weekly schedule drop-down; Monday is also the
        // default day that BindSettingValues applies when none is stored.
        Days = new List<DropDownItem<DayOfWeek>>
        {
            new() { Value = DayOfWeek.Monday, Text = "Monday" },
            new() { Value = DayOfWeek.Tuesday, Text = "Tuesday" },
            new() { Value = DayOfWeek.Wednesday, Text = "Wednesday" },
            new() { Value = DayOfWeek.Thursday, Text = "Thursday" },
            new() { Value = DayOfWeek.Friday, Text = "Friday" },
            new() { Value = DayOfWeek.Saturday, Text = "Saturday" },
            new() { Value = DayOfWeek.Sunday, Text = "Sunday" }
        };

        // Only these properties are registered for change tracking; the upload flags, IsAssured,
        // IsIncidentManagement and LoginNotificationEnabled are left out, so changing them does
        // not enable Save or count as a pending change.
        EnableChangeTracking(nameof(MandatorySidTileReview),
            nameof(MandatoryCometFactorEvidenceReview),
            nameof(MandatoryBarrierEvaluation),
            nameof(UniqueAssignmentOfBarriersAndChanges),
            nameof(AddGroupUsers),
            nameof(LoginNotificationMessage),
            nameof(ActionNotificationsEnabled),
            nameof(ActionNotificationScheduleTime),
            nameof(ActionNotificationWeeklyScheduleDay),
            nameof(SystemAdminAccessToLp),
            nameof(CaseApproval),
            nameof(InvestigationApproval),
            nameof(InvestigationReview),
            nameof(ThirdPartyCometFactorOptOut)
        );
    }

    /// <summary>
    /// Starts as a placeholder over a dummy object so the form has a context before the first
    /// non-null settings list arrives in OnNextSettings.
    /// </summary>
    public EditContext EditContext { get; private set; } = new(new object());

    public bool IsAssured
    {
        get => isAssured;
        set { SetValue(ref isAssured, value); }
    }

    public bool IsIncidentManagement
    {
        get => isIncidentManagement;
        set { SetValue(ref isIncidentManagement, value); }
    }

    public bool ConfigAndPdfSettingsLoaded
    {
        get => configAndPdfSettingsLoaded;
        set => SetValue(ref configAndPdfSettingsLoaded, value);
    }

    public bool FullReportTemplateUploaded
    {
        get => fullReportTemplateUploaded;
        set => SetValue(ref fullReportTemplateUploaded, value);
    }

    public bool FullReportPrivateTemplateUploaded
    {
        get => fullReportPrivateTemplateUploaded;
        set => SetValue(ref fullReportPrivateTemplateUploaded, value);
    }

    public bool SummaryReportTemplateUploaded
    {
        get => summaryReportTemplateUploaded;
        set { SetValue(ref summaryReportTemplateUploaded, value); }
    }
    public bool CometLiteReportTemplateUploaded
    {
        get => cometLiteReportTemplateUploaded;
        set { SetValue(ref cometLiteReportTemplateUploaded, value); }
    }

    public bool CometLiteReportPrivateTemplateUploaded
    {
        get => cometLiteReportPrivateTemplateUploaded;
        set { SetValue(ref cometLiteReportPrivateTemplateUploaded, value); }
    }

    public bool AuditReportTemplateUploaded
    {
        get => auditReportTemplateUploaded;
        set => SetValue(ref auditReportTemplateUploaded, value);
    }

    public bool TermsOfReferenceTemplateUploaded
    {
        get => termsOfReferenceTemplateUploaded;
        set => SetValue(ref termsOfReferenceTemplateUploaded, value);
    }

    public bool MandatorySidTileReview
    {
        get => mandatorySidTileReview;
        set => SetValue(ref mandatorySidTileReview, value);
    }

    public bool MandatoryCometFactorEvidenceReview
    {
        get => mandatoryCometFactorEvidenceReview;
        set => SetValue(ref mandatoryCometFactorEvidenceReview, value);
    }

    public bool MandatoryBarrierEvaluation
    {
        get => mandatoryBarrierEvaluation;
        set => SetValue(ref mandatoryBarrierEvaluation, value);
    }

    public bool UniqueAssignmentOfBarriersAndChanges
    {
        get => uniqueAssignmentOfBarriersAndChanges;
        set => SetValue(ref uniqueAssignmentOfBarriersAndChanges, value);
    }

    public bool AddGroupUsers
    {
        get => addGroupUsers;
        set => SetValue(ref addGroupUsers, value);
    }

    public bool SystemAdminAccessToLp
    {
        get => systemAdminAccessToLp;
        set => SetValue(ref systemAdminAccessToLp, value);
    }

    public bool LoginNotificationEnabled
    {
        get => loginNotificationEnabled;
        set => SetValue(ref loginNotificationEnabled, value);
    }

    public bool ActionNotificationsEnabled
    {
        get => actionNotificationsEnabled;
        set => SetValue(ref actionNotificationsEnabled, value);
    }

    public string LoginNotificationMessage
    {
        get => loginNotificationMessage;
        set => SetValue(ref loginNotificationMessage, value);
    }

    public bool CaseApproval
    {
        get => caseApproval;
        set => SetValue(ref caseApproval, value);
    }

    public bool InvestigationApproval
    {
        get => investigationApproval;
        set => SetValue(ref investigationApproval, value);
    }

    public bool InvestigationReview
    {
        get => investigationReview;
        set => SetValue(ref investigationReview, value);
    }

    public bool CaseReportTemplateUploaded
    {
        get => caseReportTemplateUploaded;
        set => SetValue(ref caseReportTemplateUploaded, value);
    }

    public DateTime? ActionNotificationScheduleTime
    {
        get => actionNotificationScheduleTime;
        set => SetValue(ref actionNotificationScheduleTime, value);
    }

    public DayOfWeek? ActionNotificationWeeklyScheduleDay
    {
        get => actionNotificationWeeklyScheduleDay;
        set => SetValue(ref actionNotificationWeeklyScheduleDay, value);
    }

    public bool ThirdPartyCometFactorOptOut
    {
        get => thirdPartyCometFactorOptOut;
        set => SetValue(ref thirdPartyCometFactorOptOut, value);
    }

    /// <summary>
    /// Reads the monitored options on every access, so a configuration reload shows up without
    /// rebuilding the view model; when CurrentValue is null it yields false.
    /// </summary>
    public bool EnableManualActionNotification => cometSettings.CurrentValue?.EnableManualActionNotification ?? false;

    public List<DropDownItem<DayOfWeek>> Days { get; }

    public List<PdfSettingModel> Settings { get; private set; }

    /// <summary>
    /// Save stays disabled until at least one tracked property differs from its tracked starting
    /// value.
    /// </summary>
    public bool SaveChangesDisabled => !IsAnyTrackedPropertyDirty();

    /// <summary>
    /// The review checkbox is usable only while investigation approval is on;
    /// OnInvestigationApprovalChanged clears the review value when approval is switched off.
    /// </summary>
    public bool DisableInvestigationReviewCheckbox => !InvestigationApproval;

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public async Task InitAsync()
    {
        // The subscription is added before LoadSettings is awaited, so the list that loading
        // pushes through the stream is not missed.
        subscriptionSink.Add(pdfSettingsUiService.PdfSettings.Subscribe(OnNextSettings));
        subscriptionSink.Add(pendingChangeUiService.RegisterSource(this));

        // The template list arrives through the stream, while setting values come from GetValues;
        // the two are fetched separately.
        await pdfSettingsUiService.LoadSettings();

        // The loaded collection is kept as the baseline and bound into the properties, which also
        // resets tracking.
        originalValues = await pdfSettingsUiService.GetValues();
        BindSettingValues(originalValues);

        IsAssured = cometSettings.CurrentValue.Assured;
        IsIncidentManagement = cometSettings.CurrentValue.IncidentManagement;
    }

    private void OnNextSettings(List<PdfSettingModel> incomingSettings)
    {
        Settings = incomingSettings;

        // A new EditContext is built for each non-null emission so validation follows the latest
        // settings list; the form must re-bind to it.
        EditContext = incomingSettings != null ? new EditContext(incomingSettings) : EditContext;

        // A null or empty list counts as not loaded; in that case the upload flags below keep
        // whatever values they had before.
        ConfigAndPdfSettingsLoaded = incomingSettings != null && incomingSettings.Any();
        if (ConfigAndPdfSettingsLoaded)
        {
            // A template counts as uploaded when any entry of its report type has HasValue set; if
            // a report type has no entry at all, its flag becomes false.
            FullReportTemplateUploaded = incomingSettings.Any(x => x.ReportType == ReportTypeEnum.ReportType.FullReport && x.HasValue);
            FullReportPrivateTemplateUploaded = incomingSettings.Any(x => x.ReportType == ReportTypeEnum.ReportType.FullReportPrivate && x.HasValue);
            SummaryReportTemplateUploaded = incomingSettings.Any(x => x.ReportType == ReportTypeEnum.ReportType.SummaryReport && x.HasValue);
            CometLiteReportTemplateUploaded = incomingSettings.Any(x => x.ReportType == ReportTypeEnum.ReportType.CoreReport && x.HasValue);
            CometLiteReportPrivateTemplateUploaded = incomingSettings.Any(x => x.ReportType == ReportTypeEnum.ReportType.CoreReportPrivate && x.HasValue);
            AuditReportTemplateUploaded = incomingSettings.Any(x => x.ReportType == ReportTypeEnum.ReportType.AuditToolReport && x.HasValue);
            TermsOfReferenceTemplateUploaded = incomingSettings.Any(x => x.ReportType == ReportTypeEnum.ReportType.TermsOfReference && x.HasValue);
            CaseReportTemplateUploaded = incomingSettings.Any(x => x.ReportType == ReportTypeEnum.ReportType.CaseReport && x.HasValue);
        }
    }

    private void BindSettingValues(SettingCollection settings)
    {
        ThirdPartyCometFactorOptOut = settings.ThirdPartyCometFactorOptOut;
        MandatorySidTileReview = settings.MandatorySidTileReview;
        MandatoryCometFactorEvidenceReview = settings.MandatoryCometFactorEvidenceReview;
        SystemAdminAccessToLp = settings.SystemAdminAccessToLp;
        CaseApproval = settings.CaseApproval;
        InvestigationApproval = settings.InvestigationApproval;
        InvestigationReview = settings.InvestigationReview;
        MandatoryBarrierEvaluation = settings.MandatoryBarrierEvaluation;
        AddGroupUsers = settings.AddGroupUsers;
        UniqueAssignmentOfBarriersAndChanges = settings.UniqueAssignmentOfBarriersAndChanges;
        LoginNotificationMessage = settings.LoginNotificationMessage;
        // Derived rather than stored: a null or empty message means disabled. Because the
        // collection built in GetCurrentValues carries only the message, it is the message alone
        // that persists this state.
        LoginNotificationEnabled = !string.IsNullOrEmpty(LoginNotificationMessage);
        ActionNotificationsEnabled = settings.ActionNotificationsEnabled;
        // Missing schedule values are filled with today's date at midnight and with Monday, so the
        // pickers always show a value; these defaults are then compared as current values when
        // saving.
        ActionNotificationScheduleTime = settings.ActionNotificationScheduleTime ?? DateTime.Today;
        ActionNotificationWeeklyScheduleDay = settings.ActionNotificationWeeklyScheduleDay ?? DayOfWeek.Monday;
        // Runs after every assignment so the freshly bound values, defaults included, become the
        // starting point for change tracking rather than counting as edits.
        ResetChanges();
    }

    private IDictionary<string, string> GetUpdatedValues()
    {
        // Keeps only the pairs whose string value differs from the value stored under the same key
        // in originalValues. For example, if only CaseApproval was toggled, the result holds that
        // key, along with any other entry whose text differs, such as TimeZoneId when the stored
        // zone is not the local one.
        return GetCurrentValues().Where(pair => originalValues.GetValueOrDefault(pair.Key) != pair.Value).ToDictionary(pair => pair.Key, pair => pair.Value);
    }

    private IEnumerable<KeyValuePair<string, string>> GetCurrentValues()
    {
        // Mirrors the bindable properties as a SettingCollection enumerated as key/value pairs,
        // and stamps the local time-zone id on every save so the schedule time can be read in the
        // server's zone.
        return new SettingCollection
        {
            ThirdPartyCometFactorOptOut = ThirdPartyCometFactorOptOut,
            MandatoryCometFactorEvidenceReview = MandatoryCometFactorEvidenceReview,
            MandatorySidTileReview = MandatorySidTileReview,
            ActionNotificationsEnabled = ActionNotificationsEnabled,
            SystemAdminAccessToLp = SystemAdminAccessToLp,
            CaseApproval = CaseApproval,
            InvestigationApproval = InvestigationApproval,
            InvestigationReview = InvestigationReview,
            MandatoryBarrierEvaluation = MandatoryBarrierEvaluation,
            AddGroupUsers = AddGroupUsers,
            UniqueAssignmentOfBarriersAndChanges = UniqueAssignmentOfBarriersAndChanges,
            LoginNotificationMessage = LoginNotificationMessage,
            ActionNotificationScheduleTime = ActionNotificationScheduleTime,
            ActionNotificationWeeklyScheduleDay = ActionNotificationWeeklyScheduleDay,
            TimeZoneId = TimeZoneInfo.Local.Id
        };
    }

    public async Task OpenSystemSettingsAuditLogModal()
    {
        await cometModalUiService.ShowSystemSettingsAuditLogModal();
    }

    /// <summary>
    /// Each upload handler passes the uploaded content together with a fixed report type; the
    /// matching Uploaded flag is not set here and changes only when OnNextSettings receives a new
    /// list.
    /// </summary>
    public async Task OnUploadFullReportTemplate(UploadFormEventArgs args)
    {
        await pdfSettingsUiService.UpdateReportTemplate(args.Content, ReportTypeEnum.ReportType.FullReport);
    }

    public async Task OnUploadFullReportPrivateTemplate(UploadFormEventArgs args)
    {
        await pdfSettingsUiService.UpdateReportTemplate(args.Content, ReportTypeEnum.ReportType.FullReportPrivate);
    }

    public async Task OnUploadSummaryReportTemplate(UploadFormEventArgs args)
    {
        await pdfSettingsUiService.UpdateReportTemplate(args.Content, ReportTypeEnum.ReportType.SummaryReport);
    }

    public async Task OnUploadCometLiteReportTemplate(UploadFormEventArgs args)
    {
        await pdfSettingsUiService.UpdateReportTemplate(args.Content, ReportTypeEnum.ReportType.CoreReport);
    }

    public async Task OnUploadCometLiteReportPrivateTemplate(UploadFormEventArgs args)
    {
        await pdfSettingsUiService.UpdateReportTemplate(args.Content, ReportTypeEnum.ReportType.CoreReportPrivate);
    }

    public async Task OnUploadTermsOfReferenceTemplate(UploadFormEventArgs args)
    {
        await pdfSettingsUiService.UpdateReportTemplate(args.Content, ReportTypeEnum.ReportType.TermsOfReference);
    }

    public async Task OnUploadAuditReportTemplate(UploadFormEventArgs args)
    {
        await pdfSettingsUiService.UpdateReportTemplate(args.Content, ReportTypeEnum.ReportType.AuditToolReport);
    }

    public async Task OnUploadCaseReportTemplate(UploadFormEventArgs args)
    {
        await pdfSettingsUiService.UpdateReportTemplate(args.Content, ReportTypeEnum.ReportType.CaseReport);
    }

    /// <summary>
    /// Delegates straight to the service; no view-model state changes here.
    /// </summary>
    public async Task SendActionNotifications()
    {
        await pdfSettingsUiService.SendActionNotifications();
    }

    public string GetUploadedStatusStyle(bool fileUploaded)
    {
        // Returns the icon and status CSS classes for an uploaded template, and an empty class
        // string otherwise.
        return fileUploaded ? "fas fa-check-circle completed is-uploaded" : string.Empty;
    }

    public async Task SaveChangesAsync()
    {
        var updatedValues = GetUpdatedValues() ?? originalValues;
        // When no values differ, no request is sent and only tracking is reset.
        if (updatedValues.Count > 0)
        {
            // The service's reply becomes the new baseline and is rebound, so the properties show
            // what the server actually stored.
            originalValues = await pdfSettingsUiService.UpdateValues(updatedValues);
            BindSettingValues(originalValues);
        }
        
        // Reset unconditionally so that a save with nothing changed also clears the dirty state.
        ResetChanges();
    }

    public void CancelChanges()
    {
        // Rebinding the baseline discards every edit, recomputes LoginNotificationEnabled from the
        // restored message, and resets tracking.
        BindSettingValues(originalValues);
    }
    public void OnInvestigationApprovalChanged(Syncfusion.Blazor.Buttons.ChangeEventArgs<bool> args)
    {
        // Turning approval off forces review to false, while turning it on leaves review
        // unchanged; for example, unchecking approval with review true sets review to false, and
        // checking it again keeps review false.
        InvestigationReview = args.Checked ? InvestigationReview : false;
    }

    /// <summary>
    /// Explicit interface member used by the pending-change service; it applies the same check that
    /// drives SaveChangesDisabled.
    /// </summary>
    bool IPendingChangeSource.HasChanges => IsAnyTrackedPropertyDirty();
}
