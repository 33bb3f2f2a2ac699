/*
 * Tests the changes page, whose add and edit forms are found with page.Find rather than through
 * the dialog helpers. It covers a required category on add, renaming, adding after an edit
 * dismissed with Escape, and confirmed deletion. Each outcome is verified by reading the change
 * resource and, where the page must update, its table rows.
 */
using Bunit;
using Xunit;
using Comet.Tests.Infrastructure;
using ChangesPage = Comet.Application.Pages.Admin.Changes;

namespace Comet.Tests.Administration
{
    /// <summary>
    /// /admin/changes: the change list with its add, edit and delete dialogs, all in the page.
    /// </summary>
    public class ChangesTests : AdminPageTests
    {
        public ChangesTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Add_NeedsACategory_ThenStoresTheChangeUnderIt()
        {
            var page = this.RenderPage<ChangesPage>();

            ClickInPage(page, "Create change");
            page.Find("input[placeholder='Name']").Change("New crane");
            ClickInPage(page, "Add");
            // Only the category is missing, so exactly one required message is expected; the Add
            // changes heading shows the form stayed open.
            page.WaitForAssertion(() => Assert.Single(page.FindAll(".validation-message"), m => m.TextContent == "This field is required"), Wait);
            Assert.Contains("Add changes", page.Markup);

            Pick(page, "Category", "Equipment");
            ClickInPage(page, "Add");

            // Picking Equipment is stored as category E while the row shows the display name, so
            // the test checks both the stored value and the rendered row.
            await this.WaitForApiAsync("change", changes => changes.Any(c => Text(c, "name") == "New crane" && Text(c, "category") == "E"));
            page.WaitForAssertion(() => Assert.Contains(page.FindAll("tr"), r => r.TextContent.Contains("New crane") && r.TextContent.Contains("Equipment")), Wait);
        }

        [Fact]
        public async Task Edit_SavesTheChangedName()
        {
            var change = await this.CreateAsync("change", new { category = "M", name = "New supervisor" });
            var page = this.RenderPage<ChangesPage>();

            ClickInRow(page, "New supervisor", "Edit");
            // The form must show the stored name before it is changed; changing it earlier could
            // be lost when the record arrives.
            page.WaitForAssertion(() => Assert.Equal("New supervisor", page.Find("input[placeholder='Name']").GetAttribute("value")), Wait);
            page.Find("input[placeholder='Name']").Change("New shift supervisor");
            ClickInPage(page, "Save");

            await this.WaitForApiAsync("change", changes => changes.Any(c => Text(c, "changeId") == Text(change, "changeId") && Text(c, "name") == "New shift supervisor"));
            page.WaitForAssertion(() => Assert.Contains("New shift supervisor", page.Markup), Wait);
        }

        [Fact]
        public async Task Add_AfterAnEditClosedWithEscape_StoresANewChange()
        {
            var change = await this.CreateAsync("change", new { category = "M", name = "New foreman" });
            var page = this.RenderPage<ChangesPage>();
            ClickInRow(page, "New foreman", "Edit");
            page.WaitForAssertion(() => Assert.Equal("New foreman", page.Find("input[placeholder='Name']").GetAttribute("value")), Wait);
            // Escape dismisses the edit form without saving, setting up the case where the next
            // add might reuse the record last opened.
            page.Find(".e-dialog").KeyDown(new Microsoft.AspNetCore.Components.Web.KeyboardEventArgs { Key = "Escape" });

            ClickInPage(page, "Create change");
            // The Add changes heading proves the form switched back to add mode after the
            // dismissed edit.
            page.WaitForAssertion(() => Assert.Contains("Add changes", page.Markup), Wait);
            page.Find("input[placeholder='Name']").Change("New gantry");
            Pick(page, "Category", "Equipment");
            ClickInPage(page, "Add");

            await this.WaitForApiAsync("change", changes => changes.Any(c => Text(c, "name") == "New gantry" && Text(c, "category") == "E"));
            // The first change must keep its name, showing the add created a new record instead of
            // overwriting the one last opened for edit.
            Assert.Contains(await this.ListAsync("change"), c => Text(c, "changeId") == Text(change, "changeId") && Text(c, "name") == "New foreman");
        }

        [Fact]
        public async Task Delete_AsksFirst_ThenRemovesTheChange()
        {
            var change = await this.CreateAsync("change", new { category = "M", name = "Procedure rewrite" });
            var page = this.RenderPage<ChangesPage>();

            ClickInRow(page, "Procedure rewrite", "Delete");
            page.WaitForAssertion(() => Assert.Contains("Procedure rewrite?", page.Markup), Wait);
            // Takes the last button labelled Delete inside the dialog, the one that confirms the
            // removal.
            page.FindAll(".e-dialog button").Last(b => b.TextContent.Trim() == "Delete").Click();

            await this.WaitForApiAsync("change", changes => changes.All(c => Text(c, "changeId") != Text(change, "changeId")));
        }
    }
}
