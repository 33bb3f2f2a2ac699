/*
 * Exercises the signed-in session against the test API server: signing out from the nav bar, the
 * release-note bell, the password reset from the login dialog and from its own page, and the user
 * profile. Toast and ModalDialogHost are rendered next to the page under test, because messages
 * and dialogs appear in those hosts rather than in the page's own markup. Several tests read the
 * server's DocumentStore directly to check what a flow saved or to set up its data. One test also
 * changes the store and restores it afterwards.
 */
using Bunit;
using Comet.DialogSystem;
using Comet.Model.Models.ResetPassword;
using Comet.Security.Login;
using Comet.Security.ResetPassword;
using Comet.Services.Interface;
using Comet.Shared;
using Comet.Shared.Components.NavBar;
using Comet.Tests.Infrastructure;
using Comet.Utility;
using CometApi;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Comet.Tests.Shell
{
    /// <summary>
    /// Jobs 3 to 5: signing out from the nav bar, the password reset asked for from the login
    /// page and set at /reset-password/{id}, and the user's own profile; and the release note of
    /// the client's version, badged on the nav bar.
    /// </summary>
    public class SessionTests : ShellTestContext
    {
        public SessionTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task SignOut_FromTheNavBar_GoesBackToLogin_AndDropsTheToken()
        {
            await this.SignInAsync();
            var navBar = this.Render<NavBar>();

            // Logout sits inside the user dropdown, so the dropdown is opened before the button is
            // looked up.
            navBar.Find("#userprofiledropdown").Click();
            Button(navBar, "Logout").Click();

            this.WaitForAddress("login");
            // Both the stored token and the authentication state are checked, so sign-out is shown
            // to clear each of them.
            Assert.Null(await this.StoredTokenAsync());
            var state = await this.Services.GetRequiredService<AuthenticationStateProvider>().GetAuthenticationStateAsync();
            Assert.False(state.User.Identity.IsAuthenticated);
        }

        [Fact]
        public async Task ReleaseNote_OfTheClientsVersion_BadgesTheBell_OpensItsSummary_AndIsMarkedRead()
        {
            // The returned token gives the user id that is used at the end to read the user's
            // record on the server.
            var token = await this.SignInAsync();
            // The dialog host is rendered so that the summary opened from the bell has a place to
            // appear.
            var dialogs = this.Render<ModalDialogHost>();
            var navBar = this.Render<NavBar>();

            // The badge only appears after the notes load, so the test waits for it before opening
            // the bell.
            navBar.WaitForAssertion(() => navBar.Find(".notification-icon .icon-badge"), Wait);
            navBar.Find(".notification-icon .fa-bell").Click();
            Button(navBar, "View").Click();
            dialogs.WaitForAssertion(() => Assert.Contains($"Release notes version {VersionUtility.GetVersion()}", dialogs.Markup), Wait);
            Button(dialogs, "Close").Click();

            navBar.WaitForAssertion(() => Assert.Empty(navBar.FindAll(".icon-badge")), Wait);
            // Closing the note stores the client's version on the user's server record, and the
            // cleared badge above reflects that.
            Assert.Equal(VersionUtility.GetVersion(), this.Api.Store.Get("user", token.UserId)["version"]?.ToString());
        }

        [Fact]
        public async Task ReleaseNotes_NoneOnTheServer_TheBellOpens_WithNoBadge()
        {
            await this.SignInAsync();
            // Every release note is removed, but the list is kept so the finally block can save
            // each one back under its own id for the other tests.
            var notes = this.Api.Store.All("releasenote");
            notes.ForEach(n => this.Api.Store.Remove("releasenote", DocumentStore.IdOf("releasenote", n).Value));
            try
            {
                var navBar = this.Render<NavBar>();
                navBar.Find(".notification-icon .fa-bell").Click();

                navBar.WaitForAssertion(() => Assert.Contains("Release notification", navBar.Markup), Wait);
                Assert.Empty(navBar.FindAll(".icon-badge"));
                // An UnhandledException task that has not completed means no render threw on the
                // empty list.
                Assert.False(this.Renderer.UnhandledException.IsCompleted);
            }
            finally
            {
                notes.ForEach(n => this.Api.Store.Save("releasenote", n, DocumentStore.IdOf("releasenote", n)));
            }
        }

        [Fact]
        public void ResetPassword_AskedForFromTheLoginPage_SendsTheRequest_AndClosesTheDialog()
        {
            var toasts = this.Render<Toast>();
            var dialogs = this.Render<ModalDialogHost>();
            var page = this.Render<Login>();

            page.WaitForAssertion(() => page.Find(".forgotten-password"), Wait);
            page.Find(".forgotten-password").Click();
            // The email field is looked up in the dialog host rather than the page, because the
            // dialog renders there.
            Input(dialogs, "Password reset email placeholder").Change(AdminEmail);
            Button(dialogs, "Submit").Click();

            toasts.WaitForAssertion(() => Assert.Contains("Password reset request", toasts.Markup), Wait);
            // An empty .e-dialog list shows the dialog was removed after a successful request.
            dialogs.WaitForAssertion(() => Assert.Empty(dialogs.FindAll(".e-dialog")), Wait);
        }

        [Fact]
        public async Task ResetPassword_SetAtItsPage_ConfirmsIt_SignsOut_AndTheNewPasswordSignsIn()
        {
            await this.SignInAsync();
            // The administrator asks for a reset of the other account, so the server stores a
            // reset record under that account's address.
            await this.Services.GetRequiredService<ISecurityUiService>().RequestPasswordResetAsync(new PasswordRequestModel { EmailAddress = ActionTrackerEmail });
            // The id the server e-mails with the link to /reset-password/{id}.
            var resetId = DocumentStore.IdOf("userpasswordreset", this.Api.Store.All("userpasswordreset").Single(r => r["emailAddress"]?.ToString() == ActionTrackerEmail)).Value;
            var toasts = this.Render<Toast>();
            // The id is passed straight in as the page parameter, in the way the route would
            // supply it.
            var page = this.Render<ResetPassword>(parameters => parameters.Add(p => p.ResetPasswordId, resetId));

            Input(page, "Password").Change("NewPassword1");
            Input(page, "Confirm Password").Change("NewPassword1");
            await page.Find("form").SubmitAsync();

            toasts.WaitForAssertion(() => Assert.Contains("Password reset successfully", toasts.Markup), Wait);
            this.WaitForAddress("login");
            Assert.Null(await this.StoredTokenAsync());
            // The new password now signs in the account that asked for the reset.
            Assert.NotNull((await this.SignInAsync(ActionTrackerEmail, "NewPassword1")).AccessToken);
        }

        [Fact]
        public async Task ResetPassword_WithAnIdNoRequestGave_IsRefused_AndTheUserStaysSignedIn()
        {
            await this.SignInAsync();
            var toasts = this.Render<Toast>();
            // A fresh Guid matches no stored reset record.
            var page = this.Render<ResetPassword>(parameters => parameters.Add(p => p.ResetPasswordId, Guid.NewGuid()));

            Input(page, "Password").Change("NewPassword1");
            Input(page, "Confirm Password").Change("NewPassword1");
            await page.Find("form").SubmitAsync();

            Assert.DoesNotContain("Password reset successfully", toasts.Markup);
            Assert.NotNull(await this.StoredTokenAsync());
            // The administrator's password is unchanged, so signing in with the new one gives no
            // token.
            Assert.Null((await this.SignInAsync(AdminEmail, "NewPassword1")).AccessToken);
        }

        [Fact]
        public async Task UserProfile_ShowsTheUsersDetails_AndRequestsANewPassword()
        {
            await this.SignInAsync();
            var toasts = this.Render<Toast>();
            // The type is fully qualified because its namespace and class share the name
            // UserProfile.
            var profile = this.Render<Comet.Security.UserProfile.UserProfile>();

            profile.Find("#userprofiledropdown").Click();
            profile.WaitForAssertion(() =>
            {
                Assert.Contains("Admin User", profile.Markup);
                Assert.Contains(AdminEmail, profile.Markup);
            }, Wait);
            // The profile's own Reset Password button is clicked, and the toast below confirms the
            // request succeeded.
            Button(profile, "Reset Password").Click();

            toasts.WaitForAssertion(() => Assert.Contains("Password reset successfully", toasts.Markup), Wait);
        }
    }
}
