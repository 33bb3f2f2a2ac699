/*
 * Backs a modal where a user submits a password reset request. The constructor creates the request
 * model and an EditContext bound to it. Init must supply the dialog reference before
 * RequestPasswordResetAsync runs, because a valid submission sends the request through the
 * security service, shows a success toast and then closes that dialog.
 */
using Comet.Common.Enums;
using Comet.DialogSystem;
using Comet.Model.Models.ResetPassword;
using Comet.Resources.Security.ResetPassword;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;
using ResetPasswordResources = Comet.Resources.Security.ResetPassword.ResetPassword;
using ToastStyle = Comet.Common.Enums.ToastEnum.ToastStyle;

namespace Comet.Security.ResetPassword
{
    public class ResetPasswordModalViewModel : ViewModelBase
    {
        private readonly ISecurityUiService securityUiService;
        private readonly IToastUiService toastUiService;
        private PasswordRequestModel passwordRequestModel;
        private ModalDialogReference dialog;

        public ResetPasswordModalViewModel(ISecurityUiService securityUiService,
                                           IToastUiService toastUiService)
        {
            this.securityUiService = securityUiService;
            this.toastUiService = toastUiService;
            PasswordRequestModel = new PasswordRequestModel();
            // Validation covers only this model instance, so a replacement PasswordRequestModel
            // also needs a new EditContext.
            EditContext = new EditContext(PasswordRequestModel);
        }

        public PasswordRequestModel PasswordRequestModel
        {
            get => passwordRequestModel;
            set => SetValue(ref passwordRequestModel, value);
        }

        public EditContext EditContext { get; set; }

        /// <summary>
        /// The dialog stays null until this runs, and RequestPasswordResetAsync calls Close on it
        /// after a valid submission.
        /// </summary>
        public void Init(ModalDialogReference dialog)
        {
            this.dialog = dialog;
        }

        public async Task RequestPasswordResetAsync()
        {
            // On failed validation nothing is sent and the dialog stays open; the toast and Close
            // run only after the awaited request returns, so an exception from the service skips
            // both.
            if (EditContext.Validate())
            {
                await securityUiService.RequestPasswordResetAsync(PasswordRequestModel);
                toastUiService.ShowToast(ResetPasswordResources.PasswordResetRequest, ResetPasswordResources.PasswordResetRequestMessage, ToastStyle.Success);
                dialog.Close();
            }
        }
    }
}
