/*
 * Drives the investigation attachments dialog against the test API. Each test opens the dialog
 * through the modal service and acts on its inputs, grid or image tiles. It then waits until the
 * stored investigation documents reflect the action before checking the dialog again. Stored
 * records are matched on the investigation id, so other tests' documents never count. Uploads go
 * through the InputFile component. One test also reads the attachments service's Images and
 * Documents observables directly.
 */
using System.Reactive.Linq;
using Bunit;
using Xunit;
using Comet.Common.Constants;
using Comet.DialogSystem;
using Comet.Services.Interface;
using Comet.Tests.Infrastructure;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;

namespace Comet.Tests.Shared
{
    /// <summary>
    /// The attachments dialog over an investigation's documents: a link added (a click on Add submits its form), listed, opened and
    /// removed.
    /// </summary>
    public class AttachmentsModalTests : SharedTests
    {
        public AttachmentsModalTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Attachments_AddsALinkOnAClickOnAdd_ListsAndOpensIt_ThenRemovesItAfterYes()
        {
            // A fresh id is enough here; no investigation record is made, and stored documents are
            // matched on this id.
            var investigationId = Guid.NewGuid();
            var modal = await this.OpenAttachmentsAsync(investigationId);

            await ActAsync(modal, "input[placeholder='Display name']", _ => true, i => i.Change("Site photos"));
            await ActAsync(modal, "input[placeholder='Paste link']", _ => true, i => i.Change("https://files.example/site"));
            // A click on Add alone must submit the link form; the relative-link test submits the
            // form itself instead.
            await ClickAsync(modal, "Add");

            // Waits on the stored records rather than the grid, so the row actions that follow
            // find the saved link.
            await this.WaitForApiAsync("investigationdocument", documents => documents.Any(d =>
                Text(d, "investigationId") == investigationId.ToString() && Text(d, "hyperlink") == "https://files.example/site"));
            await ClickAsync(modal, "View", rowText: "Site photos");
            // View must call the JavaScript open function with the link as its first argument; the
            // recorded interop call is what is checked.
            Assert.Contains(this.JSInterop.Invocations, i => i.Identifier == "open" && (string)i.Arguments[0] == "https://files.example/site");

            await ClickAsync(modal, "Delete", rowText: "Site photos");
            // Delete asks for confirmation, and only after Yes must the investigation's documents
            // leave the store and its row leave the grid.
            await ClickAsync(modal, "Yes");

            await this.WaitForApiAsync("investigationdocument", documents => documents.All(d => Text(d, "investigationId") != investigationId.ToString()));
            modal.WaitForAssertion(() => Assert.DoesNotContain("Site photos", modal.Find(".e-grid").TextContent), Wait);
        }

        [Fact]
        public async Task Attachments_UploadsAFile_AndListsIt()
        {
            var investigationId = Guid.NewGuid();
            var modal = await this.OpenAttachmentsAsync(investigationId);

            // Waits until the InputFile is rendered before uploading to it.
            modal.WaitForAssertion(() => modal.FindComponent<InputFile>(), Wait);
            // The stored document must take the file name, readings.txt, as its name.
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
            // A path with no scheme or host must be refused with the URL message, and nothing may
            // be stored for the investigation.
            await ActAsync(modal, "input[placeholder='Paste link']", _ => true, i => i.Change("/plans/site"));
            await ActAsync(modal, "form", _ => true, f => f.Submit());

            modal.WaitForAssertion(() => Assert.Contains("Link is not a valid URL (https://www.example.com)", modal.Markup), Wait);
            Assert.DoesNotContain(await this.ListAsync("investigationdocument"), d => Text(d, "investigationId") == investigationId.ToString());
        }

        /// <summary>
        /// A picture and a text file uploaded to an investigation made on its dialog, through its attachments service: Images lists only
        /// the picture and Files only the text file, each naming who uploaded it; a link added on its attachments dialog reads the day
        /// it was added and its maker.
        /// </summary>
        [Fact]
        public async Task Attachments_ListImagesApartFromFiles_EachWithItsUploader()
        {
            await this.SignInAsync();
            // A real investigation, made through its dialog, so the service uploads are attached
            // to a stored record.
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Boiler leak");
            var attachments = this.Services.GetRequiredService<IInvestigationDocumentUiService>();
            // One PNG and one plain text file go through the service rather than the dialog, to
            // check that the picture lands in Images and the text file in Documents.
            foreach (var (name, type, bytes) in new[] { ("gauge.png", "image/png", Png), ("readings.txt", "text/plain", "Gauge readings"u8.ToArray()) })
            {
                await attachments.UploadAttachmentAsync(investigationId, FileForm(name, type, bytes));
            }

            // Both lists are loaded before their observables are read; FirstAsync then takes the
            // first list each one emits.
            await attachments.LoadAllImagesAsync(investigationId);
            await attachments.LoadAllDocumentsAsync(investigationId);
            // CreatedBy must carry the signed-in user's display name.
            Assert.Equal(new[] { ("gauge.png", "Admin User") }, (await attachments.Images.FirstAsync()).Select(a => (a.Name, a.CreatedBy)));
            Assert.Equal(new[] { ("readings.txt", "Admin User") }, (await attachments.Documents.FirstAsync()).Select(a => (a.Name, a.CreatedBy)));

            var modal = await this.OpenAttachmentsAsync(investigationId);
            await ActAsync(modal, "input[placeholder='Display name']", _ => true, i => i.Change("Boiler drawings"));
            await ActAsync(modal, "input[placeholder='Paste link']", _ => true, i => i.Change("https://files.example/boiler"));
            await ActAsync(modal, "form", _ => true, f => f.Submit());
            // The link's grid row must hold its name, the signed-in user and today's UTC date in
            // the application's date format.
            modal.WaitForAssertion(() => Assert.Contains(modal.FindAll(".e-grid tr"), r => r.TextContent.Contains("Boiler drawings")
                && r.TextContent.Contains("Admin User") && r.TextContent.Contains(DateTime.UtcNow.ToString(FormatConstants.DateFormat))), Wait);
        }

        /// <summary>
        /// Three pictures uploaded in the dialog, the middle one deleted through its tile's menu: the other two stay drawn, each tile
        /// its own picture, and no spinner is left.
        /// </summary>
        [Fact]
        public async Task Attachments_DeletingTheMiddleOfThreePictures_DrawsTheOtherTwo()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Crane tip");
            var modal = await this.OpenAttachmentsAsync(investigationId);
            // The names shown in the image tiles, in page order.
            string[] Drawn() => modal.FindAll(".image-container .image-name").Select(n => n.TextContent).ToArray();
            foreach (var name in new[] { "gap.png", "rail.png", "hoist.png" })
            {
                // Each upload waits for the InputFile and then for its own tile before the next
                // starts, so the three pictures arrive one at a time.
                modal.WaitForAssertion(() => modal.FindComponent<InputFile>(), Wait);
                modal.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary(Png, name, contentType: "image/png"));
                modal.WaitForAssertion(() => Assert.Contains(name, Drawn()), Wait);
            }

            // Opens the menu of the tile whose text names rail.png, the middle picture.
            await ActAsync(modal, ".image-container", c => c.TextContent.Contains("rail.png"), c => c.QuerySelector(".image-menu button").Click());
            await ActAsync(modal, ".image-menu li#delete", _ => true, li => li.Click());
            await ClickAsync(modal, "Yes");

            // The exact sequence checks that the remaining tiles keep their order and each keeps
            // its own name; no loading spinner may be left behind.
            modal.WaitForAssertion(() => Assert.Equal(new[] { "gap.png", "hoist.png" }, Drawn()), Wait);
            Assert.Empty(modal.FindAll(".image-gallery-spinner"));
        }

        /// <summary>Opens the dialog as an investigation's toolbar does, through the modal service.</summary>
        private async Task<IRenderedComponent<ModalDialogHost>> OpenAttachmentsAsync(Guid investigationId)
        {
            // The host is rendered first, since the dialog appears in it once the modal service
            // shows it.
            var dialogs = this.Render<ModalDialogHost>();
            var modals = this.Services.GetRequiredService<ICometModalUiService>();
            var attachments = this.Services.GetRequiredService<IInvestigationDocumentUiService>();
            // The show call is started on the host's dispatcher and discarded rather than awaited,
            // so the helper returns while the dialog stays open.
            await dialogs.InvokeAsync(() => { _ = modals.ShowInvestigationAttachmentsModal(investigationId, attachments, false); });
            return dialogs;
        }
    }
}
