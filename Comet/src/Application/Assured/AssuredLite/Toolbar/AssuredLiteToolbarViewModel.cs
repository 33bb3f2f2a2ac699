/*
 * Backs the assured lite investigation toolbar. After Init, it copies each investigation from the
 * current-investigation stream into bindable properties and private fields. From these it derives
 * the edit state, the right to add team members and whether to show the expert-extensions sidebar
 * button. Menu selections are dispatched by item id to modals, report download, or delete and
 * restore flows that confirm, call the toolbar service and then navigate away. All actions use the
 * id stored by the latest emission, which stays Guid.Empty until the first one; Dispose ends the
 * subscription.
 */
using System;
using System.Threading.Tasks;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common.Permissions;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Comet.UiServices.Interface;
using Comet.Utility;
using Syncfusion.Blazor.SplitButtons;
using Microsoft.Extensions.Options;
using Comet.Common.Settings;
using Comet.Model.Investigation;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using InvestigationResource = Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation;

namespace Comet.Application.Assured.AssuredLite.Toolbar;

public class AssuredLiteToolbarViewModel : ViewModelBase, IDisposable
{
    private readonly IInvestigationStateUiService investigationStateUiService;
    private readonly IInvestigationCommentUiService investigationCommentUiService;
    private readonly IInvestigationToolbarUiService investigationToolbarUiService;
    private readonly ICometModalUiService cometModalUiService;
    private readonly IToastUiService toastUiService;
    private readonly ClaimsUtility claimsUtility;
    private readonly INavigationUiService navigationUiService;
    private readonly IInvestigationDocumentUiService investigationDocumentUiService;
    /// <summary>
    /// The monitor is kept rather than a single value, so ExpertExtensions is read afresh on each
    /// emission.
    /// </summary>
    private readonly IOptionsMonitor<CometSettings> cometSettings;

    private string investigationTitle;
    private bool investigationLoaded;
    /// <summary>
    /// Computed once per emission; ShowTeam reads this cached value.
    /// </summary>
    private bool canAddTeam;
    private InvestigationModel investigation;
    private Guid investigationId;
    private bool isClosed;
    private bool isArchived;
    private bool isDeleted;
    private int investigatorsCount;
    private bool showEeSidebarToggleButton;

    private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

    public AssuredLiteToolbarViewModel(IInvestigationStateUiService investigationStateUiService, IInvestigationCommentUiService investigationCommentUiService, IInvestigationToolbarUiService investigationToolbarUiService, ICometModalUiService cometModalUiService, IToastUiService toastUiService, ClaimsUtility claimsUtility, INavigationUiService navigationUiService, IInvestigationDocumentUiService investigationDocumentUiService, IOptionsMonitor<CometSettings> cometSettings)
    {
        this.investigationStateUiService = investigationStateUiService;
        this.investigationCommentUiService = investigationCommentUiService;
        this.investigationToolbarUiService = investigationToolbarUiService;
        this.cometModalUiService = cometModalUiService;
        this.toastUiService = toastUiService;
        this.claimsUtility = claimsUtility;
        this.navigationUiService = navigationUiService;
        this.investigationDocumentUiService = investigationDocumentUiService;
        this.cometSettings = cometSettings;
    }

    public string InvestigationTitle
    {
        get => investigationTitle;
        set => SetValue(ref investigationTitle, value);
    }

    public bool InvestigationLoaded
    {
        get => investigationLoaded;
        set => SetValue(ref investigationLoaded, value);
    }
    
    public bool IsClosed
    {
        get => isClosed;
        set => SetValue(ref isClosed, value);
    }

    public bool IsArchived
    {
        get => isArchived;
        set => SetValue(ref isArchived, value);
    }

    public bool ShowEeSidebarToggleButton
    {
        get => showEeSidebarToggleButton;
        private set => SetValue(ref showEeSidebarToggleButton, value);
    }

    public bool IsDeleted
    {
        get => isDeleted;
        set => SetValue(ref isDeleted, value);
    }

    /// <summary>
    /// This property has no backing field. Its text follows IsDeleted, matching the delete case in
    /// SelectDialog.
    /// </summary>
    public String DeleteButtonText
    {
        get
        {
            if (IsDeleted) return InvestigationResource.RestoreInvestigation;
            return InvestigationResource.DeleteInvestigation;
        }
    }

    /// <summary>
    /// For example, a deleted investigation gives false even when it is open and unarchived, as
    /// does an archived one. Editing is allowed only when all three flags are false.
    /// </summary>
    public bool IsEdit => !IsClosed && !IsArchived && !IsDeleted;

    public int InvestigatorsCount
    {
        get => investigatorsCount;
        set => SetValue(ref investigatorsCount, value);
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public void Init()
    {
        // The subscription goes into subscriptionSink so that Dispose ends it.
        subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextCurrentInvestigation));
    }

    private void OnNextCurrentInvestigation(Model.Investigation.InvestigationModel incomingInvestigation)
    {
        // A null or empty name leaves InvestigationLoaded false.
        InvestigationTitle = incomingInvestigation.Name;
        InvestigationLoaded = !string.IsNullOrEmpty(InvestigationTitle);
        // The investigation field and IsClosed are set before CanAddTeamMember runs, because its
        // checks read both.
        investigation = incomingInvestigation;
        investigationId = incomingInvestigation.InvestigationId;
        IsClosed = incomingInvestigation.IsClosed;
        IsArchived = incomingInvestigation.Archived;
        IsDeleted = incomingInvestigation.IsDeleted;
        canAddTeam = CanAddTeamMember();
        InvestigatorsCount = incomingInvestigation.InvestigationUsers.Count;

        // The button needs both the ExpertExtensions setting and a linked extension investigation
        // id.
        ShowEeSidebarToggleButton = cometSettings.CurrentValue.ExpertExtensions &&
                                    investigation.ExtensionInvestigationId.HasValue;
    }
    
    public async Task ShowEditInvestigationModal()
    {
        await cometModalUiService.ShowEditInvestigationModal(investigationId, false);
    }

    public async Task SelectDialog(MenuEventArgs args)
    {
        // Ids not listed here fall through with no action.
        switch (args.Item.Id)
        {
            case "report":
                await DownloadReport(false);
                break;
            case "summaryReport":
                await DownloadReport(true);
                break;
            case "investigators":
                await ShowTeam();
                break;
            case "audit":
                await ShowAuditLog();
                break;
            case "chatbox":
                await ShowChatboxModal();
                break;
            case "attachments":
                // The last argument is true when the investigation is closed or deleted.
                await cometModalUiService.ShowInvestigationAttachmentsModal(investigationId, investigationDocumentUiService, IsClosed || IsDeleted);
                break;
            case "delete":
                if (IsDeleted) await ShowRestoreInvestigationModal();
                else await ShowDeleteInvestigationModal();
                break;
        }
    }

    private async Task ShowTeam()
    {
        // The confirmation modal opens only when team members may be added and the investigation
        // is editable. Otherwise the plain teams modal opens.
        if (canAddTeam && IsEdit)
        {
            await cometModalUiService.ShowInvestigationTeamsConfirmationModal(investigationId);
        }
        else
        {
            await cometModalUiService.ShowInvestigationTeamsModal(investigationId);
        }
    }

    private bool CanAddTeamMember()
    {
        return CheckInvestigationPermissions() && CheckUserPermissions();
    }

    private bool CheckInvestigationPermissions()
    {
        // For example, a private open investigation gives false, so even an administrator gets the
        // plain teams modal.
        return !IsClosed && !investigation.Private;
    }

    private bool CheckUserPermissions()
    {
        // Being an investigator on this investigation or holding the Assured administrator
        // permission is enough.
        return investigation.IsInvestigator || claimsUtility.HasPermissions(AssuredPermissions.Administrator);
    }

    public bool IsSystemAdmin()
    {
        return claimsUtility.HasPermissions(AssuredPermissions.Administrator);
    }
    
    public async Task ShowAuditLog()
    {
        await cometModalUiService.ShowAuditLogModal(investigationId);
    }
    
    public async Task ShowChatboxModal()
    {
        await cometModalUiService.ShowChatboxModal(investigationCommentUiService, investigationId);
    }

    public async Task ShowDeleteInvestigationModal()
    {
        // A No answer ends the flow here with no service call.
        var result = await cometModalUiService.ConfirmYesNoAsync("Delete Investigation", "Are you sure that you wish to Delete this investigation?");
        if (result)
        {
            var response = await investigationToolbarUiService.DeleteInvestigationAsync(investigationId);
            // A null response gets no toast and no navigation, so the user stays on the page.
            if (response != null)
            {
                toastUiService.ShowSuccess("Success", "Investigation deleted");
                navigationUiService.NavigateToPage("investigate");
            }
        }
    }

    public async Task ShowRestoreInvestigationModal()
    {
        var result = await cometModalUiService.ConfirmYesNoAsync("Restore Investigation", "Are you sure that you wish to Restore this investigation?");
        if (result)
        {
            // Like the delete flow, this confirms, calls the service, and on a non-null response
            // shows a toast and returns to the investigate page.
            var response = await investigationToolbarUiService.RestoreInvestigationAsync(investigationId);
            if (response != null)
            {
                toastUiService.ShowSuccess("Success", "Investigation restored");
                navigationUiService.NavigateToPage("investigate");
            }
        }
    }

    public void ToggleEeSidebar()
    {
        // This only forwards to the toolbar service; no state in this view model changes.
        investigationToolbarUiService.ToggleEeSidebar();
    }
    
    public async Task DownloadReport(bool isSummary)
    {
        // isSummary selects the summary report (menu id summaryReport) over the full one (report).
        // Generation is left to the state service.
        await investigationStateUiService.GenerateAndDownloadReport(isSummary);
    }
}
