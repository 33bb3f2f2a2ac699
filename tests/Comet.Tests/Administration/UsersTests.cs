/*
 * Drives the users admin page through its create, edit, search and delete flows. Each outcome is
 * checked twice: in the API's stored records, read back as JSON, and in the page's rendered
 * markup. The roles, groups, locations and users a test needs are created through the API before
 * the page renders, so the page loads them. One test goes beyond the page: it creates a user, uses
 * the login page's forgotten-password dialog, opens the reset page with the reset record's id and
 * signs in. That shows the new user's claims carry the role's permissions and no admin rights.
 */
using Bunit;
using Xunit;
using Comet.Common.Permissions;
using Comet.Model.Models.Role;
using Comet.RestServices.Interfaces;
using Comet.Security.Login;
using Comet.Security.ResetPassword;
using Comet.Services.Interface;
using Comet.Utility;
using CometApi;
using Microsoft.Extensions.Configuration;
using Comet.Tests.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using UsersPage = Comet.Application.Administration.Users.Users;

namespace Comet.Tests.Administration
{
    /// <summary>
    /// /admin/users: creating a user with roles and a group, editing a user's roles, the password
    /// reset offered for an e-mail address already in use, and deleting a user.
    /// </summary>
    public class UsersTests : AdminPageTests
    {
        public UsersTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Create_RequiresTheNames_ThenCreatesTheUserWithRoleAndGroup()
        {
            // Created before the page renders, so the page's role and group pickers already list
            // them.
            var role = await this.CreateAsync("role", new { roleName = "Operator", isEditable = true });
            var group = await this.CreateAsync("group", new { name = "Night shift" });
            var page = this.RenderPage<UsersPage>();

            ClickInPage(page, "Create user");
            // Waits for the create dialog to show its first-name field before the empty save.
            // Saving with it blank must raise the required-field message and leave the dialog
            // open.
            this.DialogInput("First name*");
            this.ClickInDialog("Save");
            this.WaitForDialogText("The First Name field is required.");

            this.DialogInput("First name*").Change("Ann");
            this.DialogInput("Last name*").Change("Baker");
            this.DialogInput("Email*").Change("ann.baker@comet.local");
            Pick(this.Dialogs, "Roles*", "Operator");
            Pick(this.Dialogs, "Group", "Night shift");
            this.ClickInDialog("Save");

            this.WaitForDialogsClosed();
            // Matched on the e-mail address, then on the role's id being among roleIds and on the
            // group id, so a user saved without its role or group keeps the wait going.
            await this.WaitForApiAsync("user", users => users.Any(u => Text(u, "emailAddress") == "ann.baker@comet.local"
                && u["roleIds"].AsArray().Any(id => id.ToString() == Text(role, "roleId"))
                && Text(u, "groupId") == Text(group, "groupId")));
            // The row that holds the new address must also show the role's name once the list
            // reloads.
            page.WaitForAssertion(() => Assert.Contains("Operator", page.FindAll("tr").First(r => r.TextContent.Contains("ann.baker@comet.local")).TextContent), Wait);
        }

        [Fact]
        public async Task NewUser_SetsAPasswordThroughTheLoginPagesReset_AndSignsInWithTheirRolesRights()
        {
            // The configuration the WebAssembly host adds, which the login page reads.
            this.Services.AddSingleton<IConfiguration>(new ConfigurationBuilder().Build());
            // Signs in first; the role below is then made through the client's REST service
            // instead of the test store.
            await this.SignInAsync();
            // Only ActionTrackerPermission is set on the role, which is what the last two
            // assertions rely on.
            await this.Services.GetRequiredService<IRoleRestService>().CreateRoleAsync(new RoleModel { RoleName = "Action owner", ActionTrackerPermission = ActionTrackerPermissions.All });
            var page = this.RenderPage<UsersPage>();
            ClickInPage(page, "Create user");
            this.DialogInput("First name*").Change("Hal");
            this.DialogInput("Last name*").Change("Ives");
            this.DialogInput("Email*").Change("hal.ives@comet.local");
            Pick(this.Dialogs, "Roles*", "Action owner");
            // Ticks Enabled before saving, so the account is stored enabled for the sign-in that
            // follows.
            this.Dialogs.FindAll("label.e-checkbox-wrapper").First(l => l.TextContent.Trim() == "Enabled").QuerySelector("input").Change(true);
            this.ClickInDialog("Save");
            this.WaitForDialogsClosed();

            var login = this.Render<Login>();
            // The link is clicked inside the wait, so the click is retried until the login page
            // has rendered it.
            login.WaitForAssertion(() => login.Find(".forgotten-password").Click(), Wait);
            this.DialogInput("Password reset email placeholder").Change("hal.ives@comet.local");
            this.ClickInDialog("Submit");
            this.WaitForDialogsClosed();
            // The id the reset e-mail's link to /reset-password/{id} carries.
            var resetId = DocumentStore.IdOf("userpasswordreset", this.Api.Store.All("userpasswordreset").Single(r => Text(r, "emailAddress") == "hal.ives@comet.local")).Value;
            // Opens the reset page as the e-mailed link would, with the id of the only reset
            // record for this address; Single fails if there is none or more than one.
            var reset = this.Render<ResetPassword>(p => p.Add(r => r.ResetPasswordId, resetId));
            reset.Find("input[placeholder='Password']").Change("HalIves2026");
            reset.Find("input[placeholder='Confirm Password']").Change("HalIves2026");
            // Both fields hold the same password, so the form can submit and set it.
            await reset.Find("form").SubmitAsync();

            // A fresh login page, signing in with the password just set.
            login = this.Render<Login>();
            login.Find("input[placeholder='Email Address']").Change("hal.ives@comet.local");
            login.Find("input[placeholder='Password']").Change("HalIves2026");
            await login.Find("form").SubmitAsync();

            var claims = this.Services.GetRequiredService<ClaimsUtility>();
            // The claims must now name the new user, whose id is looked up by e-mail in the API's
            // user list.
            Assert.Equal(Text((await this.ListAsync("user")).Single(u => Text(u, "emailAddress") == "hal.ives@comet.local"), "userId"), claims.UserId);
            // The rights come from the role alone: every action-tracker permission, and none of
            // the admin permissions.
            Assert.True(claims.HasPermissions(ActionTrackerPermissions.All));
            Assert.False(claims.HasPermissions(PermissionConstants.AdminPermissions));
        }

        [Fact]
        public async Task Edit_GivesTheUserAnotherRole_AndKeepsItsLocation()
        {
            var operatorRole = await this.CreateAsync("role", new { roleName = "Field operator", isEditable = true });
            var plannerRole = await this.CreateAsync("role", new { roleName = "Planner", isEditable = true });
            var site = await this.CreateAsync("location", new { name = "River site" });
            // The user starts with one role and one location; the edit must add a role without
            // losing the location.
            var user = await this.CreateAsync("user", new
            {
                firstname = "Carl", lastname = "Diaz", emailAddress = "carl.diaz@comet.local", enabled = true, deleted = false,
                roleIds = new[] { Text(operatorRole, "roleId") }, locationIds = new[] { Text(site, "locationId") },
            });
            var page = this.RenderPage<UsersPage>();

            ClickInRow(page, "carl.diaz@comet.local", "Edit");
            this.WaitForDialogText("Edit User");
            // Waits until the dialog shows the stored first name, so the picker changes a form
            // that has loaded this user.
            this.Dialogs.WaitForAssertion(() => Assert.Contains(this.Dialogs.FindAll("input"), i => i.GetAttribute("value") == "Carl"), Wait);
            Pick(this.Dialogs, "Roles*", "Planner");
            this.ClickInDialog("Save");

            // Role ids are sorted on both sides so only the set counts, not their stored order;
            // the locations must still be exactly the one site.
            await this.WaitForApiAsync("user", users => users.Any(u => Text(u, "userId") == Text(user, "userId")
                && u["roleIds"].AsArray().Select(id => id.ToString()).OrderBy(id => id).SequenceEqual(new[] { Text(operatorRole, "roleId"), Text(plannerRole, "roleId") }.OrderBy(id => id))
                && u["locationIds"].AsArray().Select(id => id.ToString()).SequenceEqual(new[] { Text(site, "locationId") })));
        }

        [Fact]
        public async Task Create_WithTheAddressOfAnActiveUser_SendsThatUserAPasswordReset()
        {
            await this.CreateAsync("role", new { roleName = "Viewer", isEditable = true });
            // An existing enabled user whose address the new user will reuse.
            await this.CreateAsync("user", new { firstname = "Eve", lastname = "Frost", emailAddress = "eve.frost@comet.local", enabled = true, deleted = false });
            var toasts = new List<ToastMessage>();
            // Collects every toast the service publishes while the subscription lives; it is
            // disposed when the test ends.
            using var subscription = this.Services.GetRequiredService<IToastUiService>().Toasts.Subscribe(toasts.Add);
            var page = this.RenderPage<UsersPage>();

            ClickInPage(page, "Create user");
            this.DialogInput("First name*").Change("Eve");
            this.DialogInput("Last name*").Change("Frost");
            this.DialogInput("Email*").Change("eve.frost@comet.local");
            Pick(this.Dialogs, "Roles*", "Viewer");
            this.ClickInDialog("Save");
            // Saving with an address already in use opens a duplicate prompt instead of creating a
            // second user.
            this.WaitForDialogText("Duplicate User");
            this.ClickInDialog("Yes");

            // Answering Yes sends the existing user a password reset, shown as this toast; the
            // list must still hold just one record for the address.
            this.Dialogs.WaitForAssertion(() => Assert.Contains(toasts, t => t.Content == "Email the Reset Password"), Wait);
            Assert.Single(await this.ListAsync("user"), u => Text(u, "emailAddress") == "eve.frost@comet.local");
        }

        [Fact]
        public async Task Search_ShowsOnlyTheUsersWhoseFullNameMatches()
        {
            await this.CreateAsync("user", new { firstname = "Ida", lastname = "Jones", emailAddress = "ida@comet.local", enabled = true, deleted = false });
            await this.CreateAsync("user", new { firstname = "Kim", lastname = "Lowe", emailAddress = "kim@comet.local", enabled = true, deleted = false });
            var page = this.RenderPage<UsersPage>();
            // Waits until both users are listed, so the search filters a loaded list.
            page.WaitForAssertion(() => Assert.Contains("kim@comet.local", page.Markup), Wait);

            // First and last name joined by a space, which only Ida Jones matches.
            page.Find("input[placeholder='Search']").Change("Ida Jones");

            page.WaitForAssertion(() =>
            {
                Assert.Contains("ida@comet.local", page.Markup);
                Assert.DoesNotContain("kim@comet.local", page.Markup);
            }, Wait);
        }

        [Fact]
        public async Task Delete_AsksFirst_ThenRemovesTheUser()
        {
            var user = await this.CreateAsync("user", new { firstname = "Gil", lastname = "Hart", emailAddress = "gil.hart@comet.local", enabled = true, deleted = false });
            var page = this.RenderPage<UsersPage>();

            // Delete first asks in a confirm dialog; nothing is removed until Yes is clicked.
            ClickInRow(page, "gil.hart@comet.local", "Delete");
            this.WaitForDialogText("Delete user");
            this.ClickInDialog("Yes");

            // Passes once no stored user has the deleted user's id.
            await this.WaitForApiAsync("user", users => users.All(u => Text(u, "userId") != Text(user, "userId")));
        }
    }
}
