/*
 * Covers the first screens: the start of the app for a signed-out user, and the login page's
 * sign-in, refused password, saved notice and empty-field validation. Most tests render Login
 * alone and fill its inputs through the Input helper before submitting the form. They then check
 * the token in storage and the navigation address.
 */
using System.Globalization;
using Bunit;
using Comet.Security.Login;
using Comet.Services.Interface;
using Comet.Tests.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Comet.Tests.Shell
{
    /// <summary>
    /// Jobs 1 and 2: the start lands a signed-out user on /login, and /login signs in, refuses a
    /// wrong password (the page stays usable) and asks for an empty field.
    /// </summary>
    public class StartAndSignInTests : ShellTestContext
    {
        public StartAndSignInTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public void Start_SignedOutUser_LandsOnTheLoginPage()
        {
            // The signed-out user asks for a protected address and is sent to login, with that
            // address kept as returnUrl.
            this.Navigation.NavigateTo("help");

            var app = this.Render<App>();

            this.WaitForAddress("login?returnUrl=help");
            app.WaitForAssertion(() => Assert.Contains("Forgot password?", app.Markup), Wait);
        }

        [Fact]
        public async Task SignIn_RightPassword_StoresTheToken_AppliesTheCulture_AndGoesToTheDefaultModule()
        {
            var page = this.Render<Login>();

            Input(page, "Email Address").Change(AdminEmail);
            Input(page, "Password").Change(AdminPassword);
            await page.Find("form").SubmitAsync();

            Assert.False(string.IsNullOrEmpty(await this.StoredTokenAsync()));
            // The culture applied on sign-in is set as the process-wide default UI culture, which
            // is what this checks.
            Assert.Equal("en-GB", CultureInfo.DefaultThreadCurrentUICulture?.Name);
            // Every module flag is off as shipped, so the default module is the access denied page.
            this.WaitForAddress("accessDenied");
        }

        [Fact]
        public async Task SignIn_WrongPassword_StoresNothing_AndLeavesThePageUsable()
        {
            var page = this.Render<Login>();

            Input(page, "Email Address").Change(AdminEmail);
            Input(page, "Password").Change("not-the-password");
            await page.Find("form").SubmitAsync();

            // The refusal must not throw from a render and must not navigate; the empty address
            // shows the test's starting address was kept.
            Assert.False(this.Renderer.UnhandledException.IsCompleted);
            Assert.Null(await this.StoredTokenAsync());
            Assert.Equal(string.Empty, this.Address);

            // Submitting again with the right password on the same page shows the form still works
            // after the refusal.
            Input(page, "Password").Change(AdminPassword);
            await page.Find("form").SubmitAsync();

            Assert.False(string.IsNullOrEmpty(await this.StoredTokenAsync()));
        }

        [Fact]
        public async Task LoginPage_ShowsTheNoticeTheAdministratorSaved()
        {
            // Signing in lets the test save the setting through the UI service before the login
            // page reads it.
            await this.SignInAsync();
            await this.Services.GetRequiredService<IPdfSettingsUiService>().UpdateValues(new Dictionary<string, string> { ["LoginNotificationMessage"] = "Planned outage on Sunday" });

            var page = this.Render<Login>();

            page.WaitForAssertion(() => Assert.Contains("Planned outage on Sunday", page.Find(".login-message-box").TextContent), Wait);
        }

        [Fact]
        public async Task SignIn_EmptyFields_ShowTheirValidationMessages()
        {
            var page = this.Render<Login>();

            // Submitting with both fields empty should show each field's required message and
            // store no token.
            await page.Find("form").SubmitAsync();

            page.WaitForAssertion(() =>
            {
                Assert.Contains("The Email Address field is required.", page.Markup);
                Assert.Contains("The Password field is required.", page.Markup);
            }, Wait);
            Assert.Null(await this.StoredTokenAsync());
        }
    }
}
