/*
 * Exercises the investigation role page's add, edit and delete dialogs end to end. Each test
 * clicks through a dialog and then polls the investigationuserrole endpoint until the stored list
 * shows the change. Roles needed beforehand are created through the API before rendering, so the
 * grid shows them on first load.
 */
using Bunit;
using Xunit;
using Comet.Tests.Infrastructure;
using InvestigationUserRolesPage = Comet.Application.Investigation.InvestigationUserRole.InvestigationUserRoles;

namespace Comet.Tests.Administration
{
    /// <summary>
    /// /admin/investigationuserroles: the investigation roles with their add, edit and delete
    /// dialogs.
    /// </summary>
    public class InvestigationUserRolesTests : AdminPageTests
    {
        public InvestigationUserRolesTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Add_RequiresTheRoleName_ThenCreatesTheRole()
        {
            var page = this.RenderPage<InvestigationUserRolesPage>();

            // The first Add click goes in with an empty form, so the required-field message
            // appears and no role is created.
            ClickInPage(page, "Create investigation role");
            this.ClickInDialog("Add");
            this.WaitForDialogText("This field is required");

            this.DialogInput("Role name").Change("Scribe");
            // The dialog's only checkbox is ticked, and the stored role is expected to have isLead
            // true.
            this.Dialogs.Find("input[type=checkbox]").Change(true);
            this.ClickInDialog("Add");

            this.WaitForDialogsClosed();
            // The API is polled rather than the page, because the grid may refresh later than the
            // dialog closes.
            await this.WaitForApiAsync("investigationuserrole", roles => roles.Any(r => Text(r, "roleName") == "Scribe" && Text(r, "isLead") == "true"));
            page.WaitForAssertion(() => Assert.Contains("Scribe", page.Markup), Wait);
        }

        [Fact]
        public async Task Edit_SavesTheChangedName()
        {
            var role = await this.CreateAsync("investigationuserrole", new { roleName = "Observer", isLead = false });
            var page = this.RenderPage<InvestigationUserRolesPage>();

            ClickInRow(page, "Observer", "Edit");
            this.WaitForDialogText("Edit investigation role");
            this.DialogInput("Role name", "Observer").Change("Silent observer");
            // The edit dialog saves through a button also labelled Add.
            this.ClickInDialog("Add");

            // Matches on the created role's id, so the rename is checked on that row and not on
            // any role that happens to share the new name.
            await this.WaitForApiAsync("investigationuserrole", roles => roles.Any(r => Text(r, "investigationUserRoleId") == Text(role, "investigationUserRoleId") && Text(r, "roleName") == "Silent observer"));
        }

        [Fact]
        public async Task Delete_AsksFirst_ThenRemovesTheRole()
        {
            var role = await this.CreateAsync("investigationuserrole", new { roleName = "Timekeeper", isLead = false });
            var page = this.RenderPage<InvestigationUserRolesPage>();

            ClickInRow(page, "Timekeeper", "Delete");
            this.WaitForDialogText("Delete investigation role Timekeeper?");
            this.ClickInDialog("Yes");

            // All is true for an empty list as well, so the check holds whether or not other roles
            // remain.
            await this.WaitForApiAsync("investigationuserrole", roles => roles.All(r => Text(r, "investigationUserRoleId") != Text(role, "investigationUserRoleId")));
        }
    }
}
