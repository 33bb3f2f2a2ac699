using Bunit;
using Xunit;
using Comet.DialogSystem;
using Comet.Services.Interface;
using Comet.Tests.Infrastructure;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;

namespace Comet.Tests.Shared
{
    /// <summary>
    /// The attachments dialog over an investigation's documents: a link added, listed, opened and
    /// removed.
    /// </summary>
    public class AttachmentsModalTests : SharedTests
    {
        public AttachmentsModalTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Attachments_AddsALink_ListsAndOpensIt_ThenRemovesItAfterYes()
        {
            var investigationId = Guid.NewGuid();
            var modal = await this.OpenAttachmentsAsync(investigationId);

            await ActAsync(modal, "input[placeholder='Display name']", _ => true, i => i.Change("Site photos"));
            await ActAsync(modal, "input[placeholder='Paste link']", _ => true, i => i.Change("https://files.example/site"));
            await ActAsync(modal, "form", _ => true, f => f.Submit());

            await this.WaitForApiAsync("investigationdocument", documents => documents.Any(d =>
                Text(d, "investigationId") == investigationId.ToString() && Text(d, "hyperlink") == "https://files.example/site"));
            await ClickAsync(modal, "View", rowText: "Site photos");
            Assert.Contains(this.JSInterop.Invocations, i => i.Identifier == "open" && (string)i.Arguments[0] == "https://files.example/site");

            await ClickAsync(modal, "Delete", rowText: "Site photos");
            await ClickAsync(modal, "Yes");

            await this.WaitForApiAsync("investigationdocument", documents => documents.All(d => Text(d, "investigationId") != investigationId.ToString()));
            modal.WaitForAssertion(() => Assert.DoesNotContain("Site photos", modal.Find(".e-grid").TextContent), Wait);
        }

        [Fact]
        public async Task Attachments_UploadsAFile_AndListsIt()
        {
            var investigationId = Guid.NewGuid();
            var modal = await this.OpenAttachmentsAsync(investigationId);

            modal.WaitForAssertion(() => modal.FindComponent<InputFile>(), Wait);
            modal.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText("Gas readings", "readings.txt", contentType: "text/plain"));

            await this.WaitForApiAsync("investigationdocument", documents => documents.Any(d =>
                Text(d, "investigationId") == investigationId.ToString() && Text(d, "name") == "readings.txt"));
            modal.WaitForAssertion(() => Assert.Contains("readings.txt", modal.Find(".e-grid").TextContent), Wait);
        }

        [Fact]
        public async Task LinkUploader_RefusesARelativeLink()
        {
            var investigationId = Guid.NewGuid();
            var modal = await this.OpenAttachmentsAsync(investigationId);

            await ActAsync(modal, "input[placeholder='Display name']", _ => true, i => i.Change("Plan"));
            await ActAsync(modal, "input[placeholder='Paste link']", _ => true, i => i.Change("/plans/site"));
            await ActAsync(modal, "form", _ => true, f => f.Submit());

            modal.WaitForAssertion(() => Assert.Contains("Link is not a valid URL (https://www.example.com)", modal.Markup), Wait);
            Assert.DoesNotContain(await this.ListAsync("investigationdocument"), d => Text(d, "investigationId") == investigationId.ToString());
        }

        /// <summary>Opens the dialog as an investigation's toolbar does, through the modal service.</summary>
        private async Task<IRenderedComponent<ModalDialogHost>> OpenAttachmentsAsync(Guid investigationId)
        {
            var dialogs = this.Render<ModalDialogHost>();
            var modals = this.Services.GetRequiredService<ICometModalUiService>();
            var attachments = this.Services.GetRequiredService<IInvestigationDocumentUiService>();
            await dialogs.InvokeAsync(() => { _ = modals.ShowInvestigationAttachmentsModal(investigationId, attachments, false); });
            return dialogs;
        }
    }
}
