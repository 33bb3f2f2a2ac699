using Bunit;
using Xunit;
using Comet.DialogSystem;
using Comet.Shared.ReleaseNotes;
using Comet.Tests.Infrastructure;
using Comet.Utility;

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
            var dialogs = this.Render<ModalDialogHost>();
            var page = this.Render<ReleaseNotes>();

            // The server's note of the version the client shows.
            await ClickAsync(page, "View", rowText: VersionUtility.GetVersion());

            dialogs.WaitForAssertion(() =>
            {
                Assert.Contains($"Release notes version {VersionUtility.GetVersion()}", dialogs.Markup);
                Assert.Equal(2, dialogs.FindAll("button.nav-link-button").Count);
                Assert.Contains("COMET web client", dialogs.Markup);
            }, Wait);
        }
    }
}
