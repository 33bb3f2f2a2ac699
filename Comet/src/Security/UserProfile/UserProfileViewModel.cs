/*
 * Backs the user profile view. The name and email are read from ClaimsUtility once, at
 * construction. The navigation and logout members only forward to their services.
 * RequestPasswordReset sends a reset request for the profile's own email and then shows a success
 * toast.
 */
using Comet.Common.Enums;
using Comet.Model.Models.ResetPassword;
using Comet.Resources.Security.ResetPassword;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Comet.Utility;
using ResetPasswordResources = Comet.Resources.Security.ResetPassword.ResetPassword;
using ToastStyle = Comet.Common.Enums.ToastEnum.ToastStyle;

namespace Comet.Security.UserProfile
{
    public class UserProfileViewModel : ViewModelBase
    {
        private readonly INavigationUiService navigationUiService;
        private readonly IAuthenticationService authService;
        private readonly ISecurityUiService securityUiService;
        private readonly IToastUiService toastUiService;

        public UserProfileViewModel(ClaimsUtility claimsUtility,
                                    INavigationUiService navigationUiService,
                                    IAuthenticationService authService,
                                    ISecurityUiService securityUiService,
                                    IToastUiService toastUiService)
        {
            this.navigationUiService = navigationUiService;
            this.authService = authService;
            this.securityUiService = securityUiService;
            this.toastUiService = toastUiService;
            // These values are a snapshot, because the properties are get-only and claimsUtility
            // is not kept. A later SetClaims call, such as on logout, does not change what this
            // instance shows.
            FullName = claimsUtility.Name;
            Email = claimsUtility.Email;
        }

        public string FullName { get; }

        public string Email { get; }

        public void NavigateToHelpAndResources()
        {
            navigationUiService.NavigateToHelpAndResources();
        }

        public void NavigateToReleaseNotes()
        {
            navigationUiService.NavigateToReleaseNotes();
        }

        /// <summary>
        /// The logout task is returned without awaiting, so the caller observes its completion and
        /// any exception.
        /// </summary>
        public Task Logout()
        {
            return authService.Logout();
        }

        public async Task RequestPasswordReset()
        {
            await securityUiService.RequestPasswordResetAsync(new PasswordRequestModel
            {
                EmailAddress = Email
            });
            // The toast appears only if the awaited request returned without throwing.
            toastUiService.ShowToast(ResetPasswordResources.PasswordResetSuccessfully, ResetPasswordResources.PasswordResetRequestMessage, ToastStyle.Success);
        }
    }
}
