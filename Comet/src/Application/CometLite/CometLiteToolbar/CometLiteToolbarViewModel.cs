/*
 * Keeps a toolbar in step with the investigation currently held by the shared investigation state
 * service and carries out the toolbar's menu actions. Init subscribes to the CurrentInvestigation
 * stream, and each emitted model is copied into bindable title and status properties plus the
 * private investigation, investigationId and canAddTeam fields. SelectDialog and the public Show
 * methods read those fields to open modals, download reports, or delete and restore the
 * investigation. Until the first emission arrives, investigation is null and investigationId is
 * Guid.Empty. Dispose ends the subscription.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common.Enums;
using Comet.Common.Permissions;
using Comet.Common.Settings;
using Comet.Model.Investigation;
using InvestigationResources = Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Comet.UiServices.Interface;
using Comet.Utility;
using Microsoft.Extensions.Options;
using Syncfusion.Blazor.SplitButtons;
using System.Reactive.Disposables;

namespace Comet.Application.CometLite.CometLiteToolbar;

public class CometLiteToolbarViewModel : ViewModelBase, IDisposable
{
    private readonly IInvestigationStateUiService investigationStateUiService;
    private readonly IInvestigationCommentUiService investigationCommentUiService;
    private readonly IInvestigationToolbarUiService investigationToolbarUiService;
    private readonly ICometModalUiService cometModalUiService;
    private readonly IToastUiService toastUiService;
    private readonly ClaimsUtility claimsUtility;
    private readonly INavigationUiService navigationUiService;
    private readonly IOptionsMonitor<CometSettings> cometSettings;
    private readonly IInvestigationDocumentUiService investigationDocumentUiService;
    /// <summary>
    /// Owns the subscription made in Init, so disposing it stops further updates to the view model.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();

    public CometLiteToolbarViewModel(
        IInvestigationStateUiService investigationStateUiService,
        IInvestigationCommentUiService investigationCommentUiService,
        IInvestigationToolbarUiService investigationToolbarUiService,
        ICometModalUiService cometModalUiService,
        IToastUiService toastUiService,
        ClaimsUtility claimsUtility,
        INavigationUiService navigationUiService,
        IInvestigationDocumentUiService investigationDocumentUiService,
        IOptionsMonitor<CometSettings> cometSettings
    )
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

    #region Properties

    private string investigationTitle;

    public string InvestigationTitle
    {
        get { return this.investigationTitle; }
        set { SetValue(ref this.investigationTitle, value); }
    }

    private bool investigationLoaded;

    public bool InvestigationLoaded
    {
        get { return this.investigationLoaded; }
        set { SetValue(ref this.investigationLoaded, value); }
    }

    /// <summary>
    /// Worked out once per emitted investigation rather than on each click, so a permission change
    /// only shows after the next emission.
    /// </summary>
    private bool canAddTeam;
    private InvestigationModel investigation;
    private Guid investigationId;
    private bool showEeSidebarToggleButton;

    public bool ShowEeSidebarToggleButton
    {
        get { return showEeSidebarToggleButton; }
        private set { SetValue(ref showEeSidebarToggleButton, value); }
    }

    private bool isClosed;

    public bool IsClosed
    {
        get { return this.isClosed; }
        set { SetValue(ref this.isClosed, value); }
    }


    private bool isArchived;

    public bool IsArchived
    {
        get { return this.isArchived; }
        set { SetValue(ref this.isArchived, value); }
    }


    private bool isDeleted;

    public bool IsDeleted
    {
        get { return this.isDeleted; }
        set { SetValue(ref this.isDeleted, value); }
    }

    /// <summary>
    /// True only when none of the three status flags is set. For example, a closed investigation
    /// that is not archived still gives false.
    /// </summary>
    public bool IsEdit => !IsClosed && !IsArchived && !IsDeleted;

    private int investigatorsCount;

    public int InvestigatorsCount
    {
        get { return this.investigatorsCount; }
        set { SetValue(ref this.investigatorsCount, value); }
    }

    /// <summary>
    /// SelectDialog's "delete" item branches on the same IsDeleted flag, so this label matches the
    /// action the item performs.
    /// </summary>
    public string DeleteButtonText =>
        IsDeleted
            ? InvestigationResources.RestoreInvestigation
            : InvestigationResources.DeleteInvestigation;

    #endregion

    #region Public Methods

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    /// <summary>
    /// Each call adds another subscription to the sink. Dispose removes all of them together.
    /// </summary>
    public void Init()
    {
        subscriptionSink.Add(
            investigationStateUiService
                .CurrentInvestigation.Subscribe(OnNextCurrentInvestigation)
        );
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// The order of assignments matters here. The status flags and the investigation field must be
    /// set before CanAddTeamMember runs, because that method reads IsEdit and
    /// investigation.IsInvestigator.
    /// </summary>
    private void OnNextCurrentInvestigation(InvestigationModel incomingInvestigation)
    {
        InvestigationTitle = incomingInvestigation.Name;
        // Loaded depends only on the name, so an investigation with a null or empty name counts as
        // not loaded.
        InvestigationLoaded = !string.IsNullOrEmpty(InvestigationTitle);
        investigation = incomingInvestigation;
        investigationId = incomingInvestigation.InvestigationId;
        IsClosed = incomingInvestigation.IsClosed;
        IsArchived = incomingInvestigation.Archived;
        IsDeleted = incomingInvestigation.IsDeleted;
        canAddTeam = CanAddTeamMember();
        InvestigatorsCount = incomingInvestigation.InvestigationUsers.Count;
        // Settings are read through CurrentValue on every emission, so a settings change takes
        // effect with the next investigation update. The button needs both the feature setting and
        // an extension id.
        ShowEeSidebarToggleButton = cometSettings.CurrentValue.ExpertExtensions && investigation.ExtensionInvestigationId != null;
    }

    public async Task ShowEditInvestigationModal()
    {
        await cometModalUiService.ShowEditInvestigationModal(investigationId, false);
    }

    /// <summary>
    /// The action is chosen by the menu item's Id string. An Id that matches no case does nothing.
    /// </summary>
    public async Task SelectDialog(MenuEventArgs args)
    {
        switch (args.Item.Id)
        {
            case "report":
                await DownloadReport(false);
                break;
            case "summaryReport":
                await DownloadReport(true);
                break;
            case "investigators":
                await ShowTeamModal();
                break;
            case "audit":
                await ShowAuditLog();
                break;
            case "chatbox":
                await ShowChatboxModal();
                break;
            case "attachments":
                // The attachments modal is marked read-only when the investigation is closed or
                // deleted. Being archived alone does not make it read-only.
                await cometModalUiService.ShowInvestigationAttachmentsModal(investigationId,
                    this.investigationDocumentUiService, IsClosed || IsDeleted);
                break;
            case "delete":
                // An investigation created from a case is refused before any confirmation dialog,
                // whether the action would be a delete or a restore.
                if (investigation.FromCase)
                {
                    toastUiService.ShowToast(
                        InvestigationResources.InvestigationNotDeleted,
                        InvestigationResources.InvestigationsLinked, ToastEnum.ToastStyle.Error);
                    return;
                }

                if (IsDeleted)
                {
                    await ShowRestoreInvestigationModal();
                }
                else
                {
                    await ShowDeleteInvestigationModal();
                }

                break;
        }
    }

    /// <summary>
    /// The canAddTeam value from the last emission picks between the confirmation variant and the
    /// plain team modal.
    /// </summary>
    private async Task ShowTeamModal()
    {
        if (canAddTeam)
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
        return IsEdit && CheckUserPermissions();
    }

    /// <summary>
    /// Either being an investigator on this investigation or holding the all-cases team edit
    /// permission is enough.
    /// </summary>
    private bool CheckUserPermissions()
    {
        return investigation.IsInvestigator ||
               claimsUtility.HasPermissions((PermissionSet)InvestigatePermissions.EditTeamMembersAllCases);
    }

    /// <summary>
    /// Checks the same permission as CheckUserPermissions but ignores the current investigation, so
    /// it works before any investigation has loaded.
    /// </summary>
    public bool IsInvestigateAdmin()
    {
        return claimsUtility.HasPermissions((PermissionSet)InvestigatePermissions.EditTeamMembersAllCases);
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
        // If the user declines, the method returns without calling the service.
        if (await cometModalUiService.ConfirmYesNoAsync(InvestigationResources.DeleteInvestigation,
                InvestigationResources.DeleteInvestigationMes))
        {
            // A non-null result counts as success. On a null result no toast appears and the page
            // stays where it is.
            if (await investigationToolbarUiService.DeleteInvestigationAsync(investigationId) != null)
            {
                toastUiService.ShowToast(InvestigationResources.InvestigationDeleted,
                    InvestigationResources.InvestigationDeletedMes, ToastEnum.ToastStyle.Success);
                // Navigates away to the "investigate" page, because the current page's
                // investigation has just been deleted.
                this.navigationUiService.NavigateToPage("investigate", true, false);
            }
        }
    }

    public async Task ShowRestoreInvestigationModal()
    {
        if (await cometModalUiService.ConfirmYesNoAsync(InvestigationResources.RestoreInvestigation,
                InvestigationResources.RestoreInvestigationMes))
        {
            // Like delete, any non-null result from the service is treated as success.
            if (await investigationToolbarUiService.RestoreInvestigationAsync(investigationId) != null)
            {
                toastUiService.ShowToast(InvestigationResources.InvestigationRestored,
                    InvestigationResources.InvestigationRestoredMes, ToastEnum.ToastStyle.Success);
                // Restore keeps the user on the page and refreshes the shared state instead, so
                // the status flags and DeleteButtonText can reflect the restored investigation.
                await investigationStateUiService.RefreshInvestigationAsync();
            }
        }
    }

    public void ToggleEeSidebar()
    {
        investigationToolbarUiService.ToggleEeSidebar();
    }

    public async Task DownloadReport(bool isSummary)
    {
        // The "report" menu item passes false and "summaryReport" passes true.
        await investigationStateUiService.GenerateAndDownloadReport(isSummary);
    }

    #endregion
}
