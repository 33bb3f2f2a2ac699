/*
 * Drives the shell's routing as a user meets it. Each test signs in or stays signed out, sets
 * where navigation stands, renders either the side bar or the whole app, then checks the address
 * it ends on and the markup shown. Navigation is set before App is rendered, so the app starts at
 * that address. The theory's expected address also chooses which text it looks for in the markup.
 */
using Bunit;
using Comet.Common.Enums;
using Comet.Common.Permissions;
using Comet.Shared.Components.NavMenu;
using Comet.Shared.Services.Interfaces;
using Comet.Tests.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Comet.Tests.Shell
{
    /// <summary>
    /// Job 6: the side bar's links route, an unlicensed module shows the no-access message, and a
    /// page the user has no permission for sends them to /accessDenied.
    /// </summary>
    public class NavigationTests : ShellTestContext
    {
        public NavigationTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task NavMenu_AdminLink_RoutesToItsPage()
        {
            await this.SignInAsync();
            // The menu is shown for the Administration module, whose links include the General
            // group that holds Tags.
            this.Services.GetRequiredService<INavigationUiService>().SetCurrentModule(CometModuleEnum.Module.Administration);
            var menu = this.Render<NavMenu>();

            // The side bar is opened first. Each following click waits for its link, because the
            // menu renders again after the previous click.
            menu.Find(".toggle-sidebar-button").Click();
            menu.WaitForAssertion(() => menu.FindAll("a.nav-link").First(a => a.TextContent.Contains("General")).Click(), Wait);
            menu.WaitForAssertion(() => menu.FindAll("a.nav-link").First(a => a.TextContent.Trim() == "Tags").Click(), Wait);

            this.WaitForAddress("admin/tags");
        }

        [Fact]
        public void UnlicensedModule_ShowsTheNoAccessMessage()
        {
            this.Navigation.NavigateTo("actiontracker");

            var app = this.Render<App>();

            app.WaitForAssertion(() => Assert.Contains("You do not have access to the <strong>Action Tracker</strong> module.", app.Markup), Wait);
            // The address stays "actiontracker": an unlicensed module shows its message in place,
            // while a denied permission moves to /accessDenied.
            Assert.Equal("actiontracker", this.Address);
        }

        [Fact]
        public async Task PageWithoutPermission_GoesToAccessDenied()
        {
            // The Action Tracker account is expected to lack the right to reach admin/tags.
            await this.SignInAsync(ActionTrackerEmail, ActionTrackerPassword);
            this.Navigation.NavigateTo("admin/tags");

            var app = this.Render<App>();

            this.WaitForAddress("accessDenied");
            app.WaitForAssertion(() => Assert.Contains("Access Denied", app.Markup), Wait);
        }

        [Theory]
        [InlineData(IncidentManagementPermissions.InjuryManagement, "accessDenied")]
        [InlineData(IncidentManagementPermissions.IncidentManagementManagement, "admin/likelihood-definition")]
        public async Task LikelihoodDefinition_OpensOnlyForIncidentManagementAdministration(IncidentManagementPermissions rights, string address)
        {
            await this.SignInAsync();
            // The user is made under the first sign-in and then signed in, so the page is judged
            // by the given rights alone.
            var user = await this.CreateUserAsync("Ivy", "Nurse", $"ivy.{Guid.NewGuid():N}@comet.local", (PermissionSet)rights);
            await this.SignInAsAsync(user);
            this.Navigation.NavigateTo("admin/likelihood-definition");

            var app = this.Render<App>();

            // InjuryManagement alone is sent to accessDenied, while IncidentManagementManagement
            // opens the page showing "Create Likelihood".
            app.WaitForAssertion(() => Assert.Contains(address == "accessDenied" ? "Access Denied" : "Create Likelihood", app.Markup), Wait);
            Assert.Equal(address, this.Address);
        }
    }
}
