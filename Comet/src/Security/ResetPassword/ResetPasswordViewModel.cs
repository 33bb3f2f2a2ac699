/*
 * Sets a new password for a reset id. ResetPassword copies the id into Model and checks that
 * Model.Password equals ConfirmPassword. If they match, it posts the model through the user REST
 * service, shows a success toast and logs out. If they differ, it shows an error toast and posts
 * nothing.
 */
using Comet.Common.Enums;
using Comet.Model.ResetPassword;
using Comet.RestServices.Interfaces;
using Comet.Resources.Security.ResetPassword;
using Comet.Services.Interface;
using System;
using System.Threading.Tasks;
using Comet.Shared.Abstractions;
using ResetPasswordResources = Comet.Resources.Security.ResetPassword.ResetPassword;
using ToastStyle = Comet.Common.Enums.ToastEnum.ToastStyle;

namespace Comet.Security.ResetPassword
{
    public class ResetPasswordViewModel : ViewModelBase
    {
        private readonly IToastUiService toastUiService;
        private readonly IAuthenticationService authService;
        private readonly IUserRestService userService;

        public ResetPasswordModel Model { get; set; } = new ResetPasswordModel();

        public ResetPasswordViewModel(IToastUiService toastUiService, IUserRestService userService, IAuthenticationService authService)
        {
            this.toastUiService = toastUiService;
            this.userService = userService;
            this.authService = authService;
        }

        public string ConfirmPassword { get; set; }

        /// <summary>
        /// Ordinal, case-sensitive comparison, so "Abc" and "abc" do not match; two null values do
        /// match, so an untouched form passes this check.
        /// </summary>
        public bool PasswordValid => Model.Password == ConfirmPassword;

        public async Task ResetPassword(Guid passwordId)
        {
            Model.UserPasswordResetId = passwordId;
            if (PasswordValid)
            {
                var response = await userService.PostPasswordResetAsync(Model);
                // The model is replaced whether or not the post succeeded, which clears the
                // entered password either way; ConfirmPassword keeps its value, and a false
                // response shows no toast.
                Model = new ResetPasswordModel();
                if (response)
                {
                    toastUiService.ShowToast(ResetPasswordResources.PasswordResetSuccessfully, "", ToastStyle.Success);
                    await authService.Logout();
                }
            }
            else
            {
                toastUiService.ShowToast(ResetPasswordResources.ResetPasswordFailed, ResetPasswordResources.PasswordsMustMatch, ToastStyle.Error);
            }
        }
    }
}
