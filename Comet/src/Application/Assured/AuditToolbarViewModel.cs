/*
 * Backs the audit toolbar. It mirrors title, progress and deletion state from the audit state
 * service's current-audit stream, and routes menu choices to the report download, attachments,
 * audit log and delete-or-restore dialogs. Init must be called to start the subscription. Until
 * the first non-null audit arrives, the cached audit, its id and the closed flag keep their
 * default values, and the dialogs receive those values. Delete and restore both ask a yes/no
 * confirmation and make the same ToggleAuditDeleted call, then show a toast and navigate to the
 * assured page. Dispose ends the subscription.
 */
using Comet.Application.Assured.Services.Interfaces;
using Comet.Assured.Services.Interfaces;
using Comet.Common.Enums;
using Comet.Common.Permissions;
using Comet.Model.Audit;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Comet.Utility;
using Syncfusion.Blazor.SplitButtons;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace Comet.Application.Assured
{
    public class AuditToolbarViewModel : ViewModelBase, IDisposable
    {
        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

        private readonly IAuditStateUiService auditStateUiService;
        private readonly IAssuredModalUiService assuredModalUiService;
        private readonly IAuditAttachmentsUiService auditAttachmentsUiService;
        private readonly INavigationUiService navigationUiService;
        private readonly IAuditReportGenertorUiService auditReportGenertorUiService;
        private readonly IToastUiService toastUiService;
        private readonly ClaimsUtility claimsUtility;

        //subs
        private Guid auditId;
        private string title;
        private float percentComplete;
        private string percentCompleteString;
        private bool isClosed;
        private AuditModel audit;

        public AuditToolbarViewModel(
            IAuditStateUiService auditStateUiService, 
            IAssuredModalUiService assuredModalUiService,
            IAuditAttachmentsUiService auditAttachmentsUiService,
            INavigationUiService navigationUiService,
            IAuditReportGenertorUiService auditReportGenertorUiService,
            IToastUiService toastUiService,
            ClaimsUtility claimsUtility)
        {
            this.auditStateUiService = auditStateUiService;
            this.assuredModalUiService = assuredModalUiService;
            this.auditAttachmentsUiService = auditAttachmentsUiService;
            this.navigationUiService = navigationUiService;
            this.toastUiService = toastUiService;
            this.claimsUtility = claimsUtility;
            this.auditReportGenertorUiService = auditReportGenertorUiService;

            // Checked once at construction, so it is not re-evaluated when later audits arrive.
            this.IsAssuredAdmin = this.claimsUtility.HasPermissions(AssuredPermissions.AssuredAdmin);
        }

        public string Title
        {
            get => title;
            set => SetValue(ref title, value);
        }

        public float PercentComplete
        {
            get => percentComplete;
            set => SetValue(ref percentComplete, value);
        }

        public string PercentCompleteString
        {
            get => percentCompleteString;
            set => SetValue(ref percentCompleteString, value);
        }

        /// <summary>
        /// Unlike the properties above, these are plain auto-properties that do not go through
        /// SetValue. DeleteRestoreButtonText is recomputed from IsDeleted on every read.
        /// </summary>
        public bool IsDeleted { get; set; }

        public string DeleteRestoreButtonText => IsDeleted ? "Restore Audit" : "Delete Audit";
        public bool CanDeleteRestore { get; set; }
        public bool IsAssuredAdmin { get; set; }

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        public void Init()
        {
            subscriptionSink.Add(
                auditStateUiService.CurrentAudit.Subscribe(OnNextCurrentAudit)
            );
        }

        /// <summary>
        /// Dispatches on the menu item's Id, and an unrecognised Id does nothing. The "delete" item
        /// opens the restore dialog when the audit is already deleted and the delete dialog
        /// otherwise, matching DeleteRestoreButtonText. Each branch is awaited, so the returned
        /// task completes only after the chosen dialog or download call finishes.
        /// </summary>
        public async Task SelectDialog(MenuEventArgs args)
        {
            switch (args.Item.Id)
            {
                case "report":
                    await DownloadReport();
                    break;
                case "attachments":
                    await ShowAttachmentsModal();
                    break;
                case "audit":
                    await ShowAuditLog();
                    break;
                case "delete":
                    if (IsDeleted)
                    {
                        await ShowRestoreAuditModal();
                    }
                    else
                    {
                        await ShowDeleteAuditModal();
                    }
                    break;
                default:
                    break;
            }
        }

        public async Task ShowTORModal()
        {
            // A public entry point that is not routed through SelectDialog.
            await assuredModalUiService.ShowTORModal(auditId);
        }
        public async Task ShowAttachmentsModal()
        {
            await assuredModalUiService.ShowAuditAttachmentsModal(auditId, auditAttachmentsUiService, isClosed);
        }

        public async Task ShowDeleteAuditModal()
        {
            // Declining leaves everything as it is. A null result from ToggleAuditDeleted shows no
            // toast and keeps the user on the page.
            var confirm = await assuredModalUiService.ConfirmYesNoAsync("Delete Audit", "Are you sure that you wish to delete this audit?");
            if (confirm)
            {
                var res = await auditStateUiService.ToggleAuditDeleted(auditId);
                if (res != null)
                {
                    toastUiService.ShowToast("Audit deleted", "The audit was deleted successfully", ToastEnum.ToastStyle.Success);
                    navigationUiService.NavigateToPage("assured");
                }
            }
        }

        private void OnNextCurrentAudit(AuditModel incomingCurrentAudit)
        {
            // A null audit is ignored, and the previously cached values are kept.
            if (incomingCurrentAudit != null)
            {
                // The whole model is kept because DownloadReport passes it to the report service,
                // while the dialogs need only the id.
                audit = incomingCurrentAudit;
                auditId = incomingCurrentAudit.AuditId;
                IsDeleted = incomingCurrentAudit.IsDeleted;
                CanDeleteRestore = incomingCurrentAudit.CanDeleteRestore;
                Title = incomingCurrentAudit.Title;
                PercentComplete = incomingCurrentAudit.PercentComplete;
                PercentCompleteString = incomingCurrentAudit.PercentCompleteString;
                // Attachments open as closed when the audit is closed, archived or deleted.
                isClosed = incomingCurrentAudit.Status == AuditStatusEnum.Status.Closed || incomingCurrentAudit.Archived || incomingCurrentAudit.IsDeleted;
            }
        }

        /// <summary>
        /// The counterpart of ShowDeleteAuditModal, reached when IsDeleted is true. It makes the
        /// same ToggleAuditDeleted call and likewise navigates to "assured" only on a non-null
        /// result.
        /// </summary>
        private async Task ShowRestoreAuditModal()
        {
            var confirm = await assuredModalUiService.ConfirmYesNoAsync("Restore Audit", "Are you sure that you wish to restore this audit?");
            if (confirm)
            {
                var res = await auditStateUiService.ToggleAuditDeleted(auditId);
                if (res != null)
                {
                    toastUiService.ShowToast("Audit restored", "The audit was restored successfully", ToastEnum.ToastStyle.Success);
                    navigationUiService.NavigateToPage("assured");
                }
            }
        }

        private async Task DownloadReport()
        {
            await auditReportGenertorUiService.DownloadReport(audit);
        }
        
        private async Task ShowAuditLog()
        {
            await assuredModalUiService.ShowAuditLogModal(auditId);
        }
    }
}
