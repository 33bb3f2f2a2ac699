/*
 * Tests the tag page's add, edit and delete dialogs against the API, confirming each change by
 * polling the tag endpoint. It also checks that deleting a tag used by an investigation is refused
 * with a toast and the tag stays. Toasts are captured by subscribing to IToastUiService before the
 * page renders.
 */
using Bunit;
using Xunit;
using Comet.Services.Interface;
using Comet.Tests.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using TagsPage = Comet.Application.Pages.Admin.Tags;

namespace Comet.Tests.Administration
{
    /// <summary>
    /// /admin/tags: the tag list with its add, edit and delete dialogs, and the message shown when
    /// the API refuses to delete a tag in use.
    /// </summary>
    public class TagsTests : AdminPageTests
    {
        public TagsTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Add_RequiresTheName_ThenCreatesTheTag()
        {
            var page = this.RenderPage<TagsPage>();

            ClickInPage(page, "Create Tag");
            // The first Add is sent with an empty name, so the validation message shows and
            // nothing is created.
            this.ClickInDialog("Add");
            this.WaitForDialogText("The Name field is required.");

            this.DialogInput("Name").Change("Offshore");
            this.ClickInDialog("Add");

            this.WaitForDialogsClosed();
            await this.WaitForApiAsync("tag", tags => tags.Any(t => Text(t, "name") == "Offshore"));
            page.WaitForAssertion(() => Assert.Contains("Offshore", page.Markup), Wait);
        }

        [Fact]
        public async Task Edit_SavesTheChangedName()
        {
            var tag = await this.CreateAsync("tag", new { name = "Onshore" });
            var page = this.RenderPage<TagsPage>();

            ClickInRow(page, "Onshore", "Edit");
            this.WaitForDialogText("Edit Tag");
            this.DialogInput("Name", "Onshore").Change("Onshore site");
            // On this page the edit dialog saves through a button labelled Edit.
            this.ClickInDialog("Edit");

            await this.WaitForApiAsync("tag", tags => tags.Any(t => Text(t, "tagId") == Text(tag, "tagId") && Text(t, "name") == "Onshore site"));
        }

        [Fact]
        public async Task Delete_AsksFirst_ThenRemovesTheTag()
        {
            var tag = await this.CreateAsync("tag", new { name = "Pipeline" });
            var page = this.RenderPage<TagsPage>();

            ClickInRow(page, "Pipeline", "Delete");
            this.WaitForDialogText("Delete Tag Pipeline?");
            this.ClickInDialog("Yes");

            // Matches on the created tag's id, so other tags left in the list do not affect the
            // check.
            await this.WaitForApiAsync("tag", tags => tags.All(t => Text(t, "tagId") != Text(tag, "tagId")));
            page.WaitForAssertion(() => Assert.DoesNotContain("Pipeline", page.Markup), Wait);
        }

        [Fact]
        public async Task Delete_OfATagInUse_IsRefusedWithAMessage_AndTheTagStays()
        {
            var tag = await this.CreateAsync("tag", new { name = "Refinery" });
            // An investigation that references the tag by id puts the tag in use before the page
            // loads.
            await this.CreateAsync("investigation", new { name = "Tagged investigation", tagIds = new[] { Text(tag, "tagId") } });
            var toasts = new List<ToastMessage>();
            // The subscription is made before rendering so no toast is missed, and the using
            // statement disposes it when the test ends.
            using var subscription = this.Services.GetRequiredService<IToastUiService>().Toasts.Subscribe(toasts.Add);
            var page = this.RenderPage<TagsPage>();

            ClickInRow(page, "Refinery", "Delete");
            this.ClickInDialog("Yes");

            // Waits on the captured list because the toast arrives asynchronously, after the API
            // refuses the delete.
            page.WaitForAssertion(() => Assert.Contains(toasts, t => t.Title == "Unable to delete tag" && t.Content == "This Tag cannot be deleted and may be in use."), Wait);
            // Reads the tags straight from the API, so the tag is shown to be still stored and not
            // just still on screen.
            Assert.Contains(await this.ListAsync("tag"), t => Text(t, "tagId") == Text(tag, "tagId"));
            Assert.Contains("Refinery", page.Markup);
        }
    }
}
