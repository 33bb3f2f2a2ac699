/*
 * A view model for a confirmation dialog that updates a case's risk matrix snapshot. Save asks the
 * case state service for the update and shows a success or error toast. It then closes the dialog
 * with an Ok result carrying true or false. Cancel closes with a Cancel result and shows a warning
 * toast. Init must have stored the dialog reference before either is called, since both close
 * through it.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reactive;
using Comet.Services.Interface;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Forms;
using Comet.Shared.Abstractions;
using Comet.Common.Constants;
using Microsoft.AspNetCore.Components;
using Comet.Common.Enums;

namespace Comet.Application.IncidentManagement.RamUpdateDialog
{
    public class RamUpdateModalViewModel : ViewModelBase
    {
        private readonly IToastUiService toastUiService;
        private readonly ICaseStateUiService caseStateUiService;
        private DialogSystem.ModalDialogReference dialog;
        private bool isInitialised;

        public RamUpdateModalViewModel(IToastUiService toastUiService, ICaseStateUiService caseStateUiService)
        {
            this.toastUiService = toastUiService;
            this.caseStateUiService = caseStateUiService;
        }

        public bool IsInitialised
        {
            get => isInitialised;
            set => SetValue(ref isInitialised, value);
        }

        public void Init(DialogSystem.ModalDialogReference dialog)
        {
            this.dialog = dialog;
        }

        public async Task Save()
        {
            // The service returns a bool, and false is handled as a failed update rather than an
            // exception.
            var updateRamResult = await this.caseStateUiService.UpdateCaseRiskMatrixSnapshot();
            if (updateRamResult)
            {
                this.toastUiService.ShowToast(Comet.Resources.IncidentManagementModule.RamUpdateDialog.RamUpdateModal.RAMUpdated, Comet.Resources.IncidentManagementModule.RamUpdateDialog.RamUpdateModal.UpdatedMes, ToastEnum.ToastStyle.Success);
                // Both outcomes close with an Ok result, so the caller reads the boolean value to
                // tell success from failure, and a Cancel result only comes from Cancel.
                this.dialog.Close(DialogSystem.ModalDialogResult.Ok<bool>(true));
            }
            else
            {
                this.toastUiService.ShowToast(Comet.Resources.IncidentManagementModule.RamUpdateDialog.RamUpdateModal.RAMNotUpdated, Comet.Resources.IncidentManagementModule.RamUpdateDialog.RamUpdateModal.NotCompleted, ToastEnum.ToastStyle.Error);
                this.dialog.Close(DialogSystem.ModalDialogResult.Ok<bool>(false));
            }
            
        }

        public void Cancel()
        {
            // Here the dialog closes before the warning toast is shown, which is the reverse of
            // Save.
            this.dialog.Close(DialogSystem.ModalDialogResult.Cancel());
            this.toastUiService.ShowToast(Comet.Resources.IncidentManagementModule.RamUpdateDialog.RamUpdateModal.RAMNotUpdated, Comet.Resources.IncidentManagementModule.RamUpdateDialog.RamUpdateModal.Cancelled, ToastEnum.ToastStyle.Warning);
        }
    }
}
