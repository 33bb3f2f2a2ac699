/*
 * Checks the roles admin page and the role service behind it. Page tests create roles through the
 * API, pick one with ChooseRole, and work in the permission accordion. There, Section finds a
 * panel by its header and Permission finds a checkbox by its label. A panel carrying the overlay
 * class is treated as not yet usable. Changes are confirmed by polling the role endpoint, where
 * each permission reads as a number. One test skips the page, calls IRoleUiService directly and
 * reads its UserRoles observable.
 */
using AngleSharp.Dom;
using Bunit;
using Xunit;
using Comet.Common.Permissions;
using Comet.Model.Models.Role;
using Comet.Services.Interface;
using Comet.Tests.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using System.Reactive.Linq;
using RolesPage = Comet.Application.Administration.Roles.Roles;

namespace Comet.Tests.Administration
{
    /// <summary>
    /// /admin/roles: choosing a role, giving it permissions, creating, renaming and deleting roles; the
    /// built-in System Admin role is locked.
    /// </summary>
    public class RolesTests : AdminPageTests
    {
        public RolesTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task TickingAPermission_SavesItOnTheChosenRole()
        {
            // The role starts with no Investigate permission, so ticking Access must change the
            // stored value.
            var role = await this.CreateAsync("role", new { roleName = "Supervisor", isEditable = true, investigatePermission = 0 });
            var page = this.RenderPage<RolesPage>();

            ChooseRole(page, "Supervisor");
            // The overlay class goes away once the chosen role has loaded. Opening the panel
            // before that would act on a locked section.
            page.WaitForAssertion(() => Assert.False(Section(page, "Investigate").ClassList.Contains("e-overlay")), Wait);
            Section(page, "Investigate").QuerySelector(".e-acrdn-header").Click();
            // The panel's checkboxes appear only after it is expanded, so the test waits for
            // Access.
            page.WaitForAssertion(() => Assert.NotNull(Permission(Section(page, "Investigate"), "Access")), Wait);
            // There is no Save click: the tick alone is expected to store the permission.
            Permission(Section(page, "Investigate"), "Access").Change(true);

            // With only Access ticked, investigatePermission is expected to read 1.
            await this.WaitForApiAsync("role", roles => roles.Any(r => Text(r, "roleId") == Text(role, "roleId") && Text(r, "investigatePermission") == "1"));
        }

        [Fact]
        public void TheBuiltInSystemAdminRole_CanNeitherBeDeletedNorHaveItsPermissionsChanged()
        {
            // No role is created here; System Admin is expected to exist already.
            var page = this.RenderPage<RolesPage>();

            ChooseRole(page, "System Admin");
            page.WaitForAssertion(() => Assert.False(Section(page, "Investigate").ClassList.Contains("e-overlay")), Wait);
            Section(page, "Investigate").QuerySelector(".e-acrdn-header").Click();

            // The Access box is expected to be disabled and also ticked, so the built-in role
            // holds the permission and cannot drop it.
            page.WaitForAssertion(() => Assert.True(Permission(Section(page, "Investigate"), "Access").HasAttribute("disabled")), Wait);
            Assert.True(Permission(Section(page, "Investigate"), "Access").HasAttribute("checked"));
            // Delete Role is read right after the Access wait passes, by which point the chosen
            // role has loaded.
            Assert.True(page.FindAll("button").First(b => b.TextContent.Trim() == "Delete Role").HasAttribute("disabled"));
        }

        [Fact]
        public async Task Create_AddsTheNamedRole_AsAnEditableOne()
        {
            var page = this.RenderPage<RolesPage>();

            ClickInPage(page, "Create Role");
            this.WaitForDialogText("Create Role");
            // The name input is found by its placeholder text.
            this.DialogInput("Please enter a name for new role...").Change("Auditor");
            this.ClickInDialog("Save");

            this.WaitForDialogsClosed();
            // A role created from the page is expected to be editable, unlike the built-in one.
            await this.WaitForApiAsync("role", roles => roles.Any(r => Text(r, "roleName") == "Auditor" && Text(r, "isEditable") == "true"));
        }

        [Fact]
        public async Task ARoleCreated_TakesPermissions_IsRenamed_AndDeleted_ThroughTheRoleService()
        {
            var roles = this.Services.GetRequiredService<IRoleUiService>();
            // The list is loaded first, because the created role is then read back from UserRoles.
            await roles.LoadUserRolesAsync();

            await roles.CreateRoleAsync(new RoleModel { RoleName = "Planner" });
            // FirstAsync takes the current list from the UserRoles observable. Single fails if
            // Planner appears more than once.
            var created = (await roles.UserRoles.FirstAsync()).Single(r => r.RoleName == "Planner");
            // One call both renames the role and sets its permission, and the next assertion reads
            // both back through GetUserRolesAsync.
            await roles.UpdateGranularPermissionAsync(created.RoleId, new RoleModel { RoleName = "Lead planner", InvestigatePermission = InvestigatePermissions.Access });
            Assert.Contains(await roles.GetUserRolesAsync(), r => r.RoleId == created.RoleId && r.RoleName == "Lead planner"
                && r.InvestigatePermission == InvestigatePermissions.Access && r.IsEditable);
            // Deletes by the id of the created role, so the final check is about that same role.
            await roles.DeleteRoleAsync(created.RoleId);

            Assert.DoesNotContain(await roles.GetUserRolesAsync(), r => r.RoleId == created.RoleId);
        }

        [Fact]
        public async Task Delete_OfTheChosenRole_AsksFirst_ThenRemovesIt()
        {
            var role = await this.CreateAsync("role", new { roleName = "Temporary role", isEditable = true });
            var page = this.RenderPage<RolesPage>();

            ChooseRole(page, "Temporary role");
            // Delete Role stays disabled until the chosen role has loaded, so the test waits for
            // it to enable before clicking.
            page.WaitForAssertion(() => Assert.False(page.FindAll("button").First(b => b.TextContent.Trim() == "Delete Role").HasAttribute("disabled")), Wait);
            ClickInPage(page, "Delete Role");
            this.WaitForDialogText("Are you sure you want to delete the role \"Temporary role\"?");
            this.ClickInDialog("Yes");

            await this.WaitForApiAsync("role", roles => roles.All(r => Text(r, "roleId") != Text(role, "roleId")));
        }

        [Fact]
        public async Task Clone_CreatesANamedRoleWithTheChosenRolesPermissions()
        {
            // Inspector has two non-zero permissions, so the clone is checked copying more than
            // one value (5 and 2).
            await this.CreateAsync("role", new { roleName = "Inspector", isEditable = true, investigatePermission = 5, assuredPermission = 2 });
            var page = this.RenderPage<RolesPage>();

            ClickInPage(page, "Clone Role");
            Pick(this.Dialogs, "Please select a role...", "Inspector");
            this.DialogInput("Please enter a name for new role...").Change("Inspector copy");
            this.ClickInDialog("Save");

            await this.WaitForApiAsync("role", roles => roles.Any(r => Text(r, "roleName") == "Inspector copy"
                && Text(r, "investigatePermission") == "5" && Text(r, "assuredPermission") == "2"));
            // The page shows the new role chosen, open to edit and delete.
            page.WaitForAssertion(() => Assert.False(Section(page, "Investigate").ClassList.Contains("e-overlay")), Wait);
            Assert.False(page.FindAll("button").First(b => b.TextContent.Trim() == "Delete Role").HasAttribute("disabled"));
        }

        [Fact]
        public async Task Merge_CreatesARoleWithBothRolesPermissions_AndDeletesTheTwoOnYes()
        {
            // Reader has investigatePermission 1 and Writer has 2. The merged role is expected to
            // read 3, which holds both values.
            var first = await this.CreateAsync("role", new { roleName = "Reader", isEditable = true, investigatePermission = 1 });
            var second = await this.CreateAsync("role", new { roleName = "Writer", isEditable = true, investigatePermission = 2 });
            var page = this.RenderPage<RolesPage>();

            ClickInPage(page, "Merge Roles");
            Pick(this.Dialogs, "Please select a role...", "Reader");
            Pick(this.Dialogs, "Please select a role...", "Writer");
            this.DialogInput("Please enter a name for new role...").Change("Reader and writer");
            this.ClickInDialog("Save");
            // After saving, a second dialog asks about deleting the original roles, and Yes
            // removes Reader and Writer.
            this.WaitForDialogText("Delete Original Roles");
            this.ClickInDialog("Yes");

            // Both conditions are polled together, so the wait ends only when the merged role
            // exists and both originals are gone.
            await this.WaitForApiAsync("role", roles => roles.Any(r => Text(r, "roleName") == "Reader and writer" && Text(r, "investigatePermission") == "3")
                && roles.All(r => Text(r, "roleId") != Text(first, "roleId") && Text(r, "roleId") != Text(second, "roleId")));
            // Deleting the two clears the choice, so no role is left to delete.
            page.WaitForAssertion(() => Assert.True(page.FindAll("button").First(b => b.TextContent.Trim() == "Delete Role").HasAttribute("disabled")), Wait);
        }

        /// <summary>
        /// Waits for the dropdown, opens it, then waits for the named entry before clicking.
        /// Matching uses Contains, so a name that is part of another role's name picks whichever
        /// entry comes first.
        /// </summary>
        private static void ChooseRole(IRenderedComponent<RolesPage> page, string name)
        {
            page.WaitForAssertion(() => Assert.NotNull(page.Find("[role=combobox]")), Wait);
            page.Find("[role=combobox]").Click();
            page.WaitForAssertion(() => Assert.Contains(page.FindAll("li.e-list-item"), li => li.TextContent.Contains(name)), Wait);
            page.FindAll("li.e-list-item").First(li => li.TextContent.Contains(name)).Click();
        }

        /// <summary>
        /// The header text must match exactly after trimming. First throws if no panel has that
        /// header.
        /// </summary>
        private static IElement Section(IRenderedComponent<RolesPage> page, string header) =>
            page.FindAll(".e-acrdn-item").First(item => item.QuerySelector(".e-acrdn-header").TextContent.Trim() == header);

        /// <summary>
        /// Returns null when the panel has no checkbox with that label, which lets callers wait for
        /// it with Assert.NotNull.
        /// </summary>
        private static IElement Permission(IElement section, string name) =>
            section.QuerySelectorAll("label.e-checkbox-wrapper").FirstOrDefault(label => label.TextContent.Trim() == name)?.QuerySelector("input");
    }
}
