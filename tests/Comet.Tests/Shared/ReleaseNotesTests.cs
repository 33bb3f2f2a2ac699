using System.Text.Json.Nodes;
using Bunit;
using Xunit;
using Comet.DialogSystem;
using Comet.Shared.ReleaseNotes;
using Comet.Tests.Infrastructure;

namespace Comet.Tests.Shared
{
    /// <summary>
    /// /releasenotes: the notes the server holds, each opened in its version dialog.
    /// </summary>
    public class ReleaseNotesTests : SharedTests
    {
        public ReleaseNotesTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task ReleaseNotes_ListsTheNotes_AndOpensOne()
        {
            // Release notes are written by the server only; the client never sends one.
            this.Api.Store.Save("releasenote", new JsonObject
            {
                ["version"] = "4.2",
                ["date"] = "01/02/2025",
                ["summary"] = "<ul><li>Faster grids</li><li>New help page</li></ul>",
                ["items"] = new JsonArray(new JsonObject { ["type"] = "Feature", ["title"] = "Grid paging", ["description"] = "<b>Pages</b> load on demand" }),
            });
            var dialogs = this.Render<ModalDialogHost>();
            var page = this.Render<ReleaseNotes>();

            await ClickAsync(page, "View", rowText: "4.2");

            dialogs.WaitForAssertion(() =>
            {
                Assert.Contains("Release notes version 4.2", dialogs.Markup);
                Assert.Equal(new[] { "Faster grids", "New help page" }, dialogs.FindAll("button.nav-link-button").Select(b => b.TextContent));
                Assert.Contains("Grid paging", dialogs.Markup);
            }, Wait);
        }
    }
}
