/*
 * Drives the comment chat box end to end: one comment is stored through the API, and the modal is
 * opened through the modal service with the comment UI service and the investigation's id. The
 * test then checks the listing, the required-field message on an empty send, and the stored second
 * comment.
 */
using Bunit;
using Xunit;
using Comet.DialogSystem;
using Comet.Services.Interface;
using Comet.Tests.Infrastructure;
using Comet.UiServices.Interface;
using Microsoft.Extensions.DependencyInjection;

namespace Comet.Tests.Shared
{
    /// <summary>
    /// The chat box of an investigation: comments sent and listed, signed by their writer, through the comment service.
    /// </summary>
    public class ChatboxTests : SharedTests
    {
        public ChatboxTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Chatbox_ListsTheComments_RefusesAnEmptyOne_ThenSendsIt()
        {
            await this.SignInAsync();
            // A fresh id lets the later count match only this test's comments.
            var investigationId = Guid.NewGuid();
            await this.CreateAsync("investigationcomment", new { investigationId, comment = "Permit issued" });
            var chatbox = this.Render<ModalDialogHost>();
            var modals = this.Services.GetRequiredService<ICometModalUiService>();

            // The returned task is discarded rather than awaited, and the checks below wait on the
            // rendered markup instead.
            await chatbox.InvokeAsync(() => { _ = modals.ShowChatboxModal(this.Services.GetRequiredService<IInvestigationCommentUiService>(), investigationId); });
            chatbox.WaitForAssertion(() => Assert.Contains("Permit issued", chatbox.Find("table").TextContent), Wait);

            await ClickAsync(chatbox, "Add");
            chatbox.WaitForAssertion(() => Assert.Contains("This field is required", chatbox.Markup), Wait);

            await ActAsync(chatbox, "textarea", _ => true, t => t.Change("Scaffold checked twice"));
            await ClickAsync(chatbox, "Add");

            // Two comments carry the id: the one created before the modal opened and the one just
            // sent.
            await this.WaitForApiAsync("investigationcomment", comments => comments.Count(c => Text(c, "investigationId") == investigationId.ToString()) == 2
                && comments.Any(c => Text(c, "comment") == "Scaffold checked twice"));
            // Signed by its writer.
            chatbox.WaitForAssertion(() => Assert.Contains("Admin User", chatbox.FindAll("tr.e-row").Single(r => r.TextContent.Contains("Scaffold checked twice")).TextContent), Wait);
        }
    }
}
