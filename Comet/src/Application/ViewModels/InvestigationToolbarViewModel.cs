/*
 * Keeps the investigation toolbar's displayed state and handles its buttons and menu. Init
 * subscribes to the current-investigation stream; every value replaces the stored investigation
 * and the name, status flags, investigator count and button visibility derived from it. The
 * commands then use that stored investigation to open its dialogs, download reports, or delete or
 * restore it, and Dispose ends the subscription. Init must run, and a value must arrive, before
 * any command, since each one reads the stored investigation.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common.Enums;
using Comet.Common.Permissions;
using Comet.Common.Settings;
using Comet.Model.Investigation;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Comet.UiServices.Interface;
using Comet.Utility;
using Microsoft.Extensions.Options;
using Syncfusion.Blazor.SplitButtons;
using System.Reactive.Disposables;
using InvestigationResources = Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation;

namespace Comet.Application.ViewModels
{
    /// <summary>
    /// State of the investigation toolbar, fed by the current-investigation stream once Init
    /// subscribes; the menu items and buttons open the investigation's dialogs.
    /// </summary>
    public class InvestigationToolbarViewModel : ViewModelBase, IDisposable
    {
        private readonly IInvestigationStateUiService investigationStateUiService;
        private readonly IInvestigationCommentUiService investigationCommentUiService;
        private readonly IInvestigationToolbarUiService investigationToolbarUiService;
        private readonly IInvestigationDocumentUiService investigationDocumentUiService;
        private readonly ICometModalUiService cometModalUiService;
        private readonly IToastUiService toastUiService;
        private readonly INavigationUiService navigationUiService;
        private readonly ClaimsUtility claimsUtility;
        private readonly IOptionsMonitor<CometSettings> cometSettings;
        /// <summary>
        /// Holds the subscription made in Init; disposing it stops updates, and anything added
        /// after that is disposed at once.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new();

        /// <summary>
        /// Null until the stream delivers its first value; every command dereferences it, so a
        /// command run earlier throws.
        /// </summary>
        private InvestigationModel investigation;
        private string investigationName;
        private int noInvestigators;
        private bool isClosed;
        private bool isArchived;
        private bool isDeleted;
        private bool showEeSidebarToggleButton;
        private bool showFindingsSidebarToggleButton;
        private bool showTimeLogButton;

        public InvestigationToolbarViewModel(
            IInvestigationStateUiService investigationStateUiService,
            IInvestigationCommentUiService investigationCommentUiService,
            IInvestigationToolbarUiService investigationToolbarUiService,
            IInvestigationDocumentUiService investigationDocumentUiService,
            ICometModalUiService cometModalUiService,
            IToastUiService toastUiService,
            INavigationUiService navigationUiService,
            ClaimsUtility claimsUtility,
            IOptionsMonitor<CometSettings> cometSettings)
        {
            this.investigationStateUiService = investigationStateUiService;
            this.investigationCommentUiService = investigationCommentUiService;
            this.investigationToolbarUiService = investigationToolbarUiService;
            this.investigationDocumentUiService = investigationDocumentUiService;
            this.cometModalUiService = cometModalUiService;
            this.toastUiService = toastUiService;
            this.navigationUiService = navigationUiService;
            this.claimsUtility = claimsUtility;
            this.cometSettings = cometSettings;
        }

        #region Properties

        public string InvestigationName
        {
            get => investigationName;
            set => SetValue(ref investigationName, value);
        }

        public int NoInvestigators
        {
            get => noInvestigators;
            set => SetValue(ref noInvestigators, value);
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

        public bool IsDeleted
        {
            get => isDeleted;
            set => SetValue(ref isDeleted, value);
        }

        /// <summary>
        /// Editing is allowed only while the investigation is open, unarchived and not deleted.
        /// </summary>
        public bool IsEdit => !IsClosed && !IsArchived && !IsDeleted;

        public bool ShowEeSidebarToggleButton
        {
            get => showEeSidebarToggleButton;
            private set => SetValue(ref showEeSidebarToggleButton, value);
        }

        public bool ShowFindingsSidebarToggleButton
        {
            get => showFindingsSidebarToggleButton;
            private set => SetValue(ref showFindingsSidebarToggleButton, value);
        }

        public bool ShowTimeLogButton
        {
            get => showTimeLogButton;
            private set => SetValue(ref showTimeLogButton, value);
        }

        /// <summary>
        /// The one "delete" menu item restores a deleted investigation instead.
        /// </summary>
        public string DeleteButtonText => IsDeleted ? InvestigationResources.RestoreInvestigation : InvestigationResources.DeleteInvestigation;

        #endregion

        #region Public Methods

        public void Init()
        {
            // Each call adds another subscription, so calling Init twice makes every investigation
            // update run OnNextCurrentInvestigation twice.
            subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextCurrentInvestigation));
        }

        public void Dispose()
        {
            // Disposing the sink ends the subscription, so later investigations no longer update
            // this view model.
            subscriptionSink.Dispose();
        }

        public bool IsInvestigateAdmin()
        {
            // Only the EditTeamMembersAllCases bit is checked; the conversion leaves every other
            // module's rights at their defaults.
            return claimsUtility.HasPermissions((PermissionSet)InvestigatePermissions.EditTeamMembersAllCases);
        }

        public async Task EditInvestigation()
        {
            // A null AuditId is passed as its type's default value; the audit flag and id travel
            // with the investigation id.
            await cometModalUiService.ShowEditInvestigationModal(investigation.InvestigationId, investigation.FromAudit, investigation.AuditId ?? default);
        }

        public void ToggleEeSidebar()
        {
            investigationToolbarUiService.ToggleEeSidebar();
        }

        public void ToggleFindingSidebar()
        {
            investigationToolbarUiService.ToggleFindingSidebar();
        }

        public async Task ShowTimeLog()
        {
            await cometModalUiService.ShowInvestigationTimeLogModal(investigation.InvestigationId);
        }

        /// <summary>
        /// Menu ids that match no case are ignored.
        /// </summary>
        public async Task SelectDialog(MenuEventArgs args)
        {
            switch (args.Item.Id)
            {
                case "attachments":
                    // The last argument is true when the investigation is closed or deleted;
                    // unlike IsEdit, being archived does not set it.
                    await cometModalUiService.ShowInvestigationAttachmentsModal(investigation.InvestigationId, investigationDocumentUiService, IsClosed || IsDeleted);
                    break;
                case "investigators":
                    // Those who may edit the team get the confirmation modal, everyone else the plain one.
                    if (IsEdit && (investigation.IsInvestigator || IsInvestigateAdmin()))
                    {
                        await cometModalUiService.ShowInvestigationTeamsConfirmationModal(investigation.InvestigationId);
                    }
                    else
                    {
                        await cometModalUiService.ShowInvestigationTeamsModal(investigation.InvestigationId);
                    }
                    break;
                case "chatbox":
                    await cometModalUiService.ShowChatboxModal(investigationCommentUiService, investigation.InvestigationId);
                    break;
                case "report":
                    // The report and summaryReport items differ only in this flag, false here and
                    // true below.
                    await investigationStateUiService.GenerateAndDownloadReport(false);
                    break;
                case "summaryReport":
                    await investigationStateUiService.GenerateAndDownloadReport(true);
                    break;
                case "audit":
                    await cometModalUiService.ShowAuditLogModal(investigation.InvestigationId);
                    break;
                case "delete":
                    // Which action runs is decided inside DeleteOrRestoreInvestigation from
                    // IsDeleted at the moment of the click.
                    await DeleteOrRestoreInvestigation();
                    break;
            }
        }

        #endregion

        #region Private Methods

        private void OnNextCurrentInvestigation(InvestigationModel incomingInvestigation)
        {
            // incomingInvestigation must be non-null, since its Name is read next; the whole model
            // is kept for the commands, while the properties below copy just what the toolbar
            // shows.
            investigation = incomingInvestigation;
            InvestigationName = incomingInvestigation.Name;
            IsClosed = incomingInvestigation.IsClosed;
            IsArchived = incomingInvestigation.Archived;
            IsDeleted = incomingInvestigation.IsDeleted;
            // A null user list counts as zero; a list of three users gives 3.
            NoInvestigators = incomingInvestigation.InvestigationUsers?.Count ?? 0;
            // CurrentValue is read at each emission, so a settings change shows only when the next
            // investigation value arrives; the button needs both the ExpertExtensions setting and
            // an ExtensionInvestigationId.
            ShowEeSidebarToggleButton = cometSettings.CurrentValue.ExpertExtensions && incomingInvestigation.ExtensionInvestigationId != null;
            // The findings toggle shows only for investigations that came from an audit.
            ShowFindingsSidebarToggleButton = incomingInvestigation.FromAudit;
            // The time log belongs to the Reliability feature.
            ShowTimeLogButton = cometSettings.CurrentValue.Reliability;
        }

        /// <summary>
        /// Confirms with the user, calls the toolbar service and reports success by toast; a null
        /// service result counts as failure and shows nothing.
        /// </summary>
        private async Task DeleteOrRestoreInvestigation()
        {
            // An investigation that came from a case can be neither deleted nor restored.
            if (investigation.FromCase)
            {
                // The error toast appears before any confirmation dialog, and nothing else
                // happens.
                toastUiService.ShowToast(InvestigationResources.InvestigationNotDeleted, InvestigationResources.InvestigationsLinked, ToastEnum.ToastStyle.Error);
                return;
            }

            if (IsDeleted)
            {
                // The && short-circuits: the restore call is made only after a yes, and the toast
                // and refresh follow only when it returns non-null.
                if (await cometModalUiService.ConfirmYesNoAsync(InvestigationResources.RestoreInvestigation, InvestigationResources.RestoreInvestigationMes)
                    && await investigationToolbarUiService.RestoreInvestigationAsync(investigation.InvestigationId) != null)
                {
                    toastUiService.ShowToast(InvestigationResources.InvestigationRestored, InvestigationResources.InvestigationRestoredMes, ToastEnum.ToastStyle.Success);
                    // After a restore the user stays on the page and the investigation is
                    // reloaded, unlike a delete, which leaves the page.
                    await investigationStateUiService.RefreshInvestigationAsync();
                }
            }
            else if (await cometModalUiService.ConfirmYesNoAsync(InvestigationResources.DeleteInvestigation, InvestigationResources.DeleteInvestigationMes)
                     && await investigationToolbarUiService.DeleteInvestigationAsync(investigation.InvestigationId) != null)
            {
                toastUiService.ShowToast(InvestigationResources.InvestigationDeleted, InvestigationResources.InvestigationDeletedMes, ToastEnum.ToastStyle.Success);
                // After a delete the page is left for the investigate page instead of being
                // refreshed.
                navigationUiService.NavigateToPage("investigate", true, false);
            }
        }

        #endregion
    }
}
