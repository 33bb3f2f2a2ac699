using System.Globalization;
using System.Net;
using Bunit;
using Comet.Security.Login;
using Comet.Tests.Infrastructure;
using Xunit;

namespace Comet.Tests.Shell
{
    /// <summary>
    /// Jobs 1 and 2: the start lands a signed-out user on /login, and /login signs in, refuses a
    /// wrong password and asks for an empty field.
    /// </summary>
    public class StartAndSignInTests : ShellTestContext
    {
        public StartAndSignInTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public void Start_SignedOutUser_LandsOnTheLoginPage()
        {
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
            Assert.Equal("en-GB", CultureInfo.DefaultThreadCurrentUICulture?.Name);
            // Every module flag is off as shipped, so the default module is the access denied page.
            this.WaitForAddress("accessDenied");
        }

        [Fact]
        public async Task SignIn_WrongPassword_RaisesTheRefusal_AndStoresNothing()
        {
            var page = this.Render<Login>();

            Input(page, "Email Address").Change(AdminEmail);
            Input(page, "Password").Change("not-the-password");
            // The refusal reaches the renderer unhandled (the browser shows Blazor's error bar).
            Exception refusal;
            try
            {
                await page.Find("form").SubmitAsync();
                refusal = await this.Renderer.UnhandledException.WaitAsync(Wait);
            }
            catch (HttpRequestException exception)
            {
                refusal = exception;
            }

            Assert.Equal(HttpStatusCode.Unauthorized, Assert.IsType<HttpRequestException>(refusal).StatusCode);
            Assert.Null(await this.StoredTokenAsync());
            Assert.Equal(string.Empty, this.Address);
        }

        [Fact]
        public async Task SignIn_EmptyFields_ShowTheirValidationMessages()
        {
            var page = this.Render<Login>();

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
