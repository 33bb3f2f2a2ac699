using Bunit;
using Comet.Application.CometLite.CometLiteBarriersContainer;
using Comet.Application.CometLite.CometLiteImageGallery;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Services.Interface;
using Comet.Tests.Infrastructure;
using Xunit;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;

namespace Comet.Tests.CometLite
{
    /// <summary>
    /// COMET Lite discover and analyse (behind the Investigate flag): a barrier of the catalogue
    /// assigned to the investigation's event, and its images paged through. The page's barrier and
    /// image parts are rendered on the investigation loaded as the page loads it.
    /// </summary>
    public class DiscoverAndAnalyseTests : CometLitePageTests
    {
        public DiscoverAndAnalyseTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Barrier_PickedFromTheCatalogue_IsAddedToTheInvestigationAndItsEvent()
        {
            await this.SignInAsync();
            var (investigationId, eventId, _) = await this.CreateLiteInvestigationAsync("Dock fall");
            var barrierId = Guid.NewGuid();
            this.Seed("barrier", new { barrierId, name = "Edge protection", barrier = "Edge protection", reference = "B-7" });

            this.Seed("investigationbarrier", new { investigationBarrierId = Guid.NewGuid(), investigationId, barrierId = Guid.NewGuid(), barrier = "Guard rail", status = "EFF" });

            await this.Services.GetRequiredService<IInvestigationStateUiService>().InitAsync(investigationId);
            var page = this.Render<CometLiteBarriersContainer>(p => p.Add(c => c.InvestigationId, investigationId).Add(c => c.EventId, eventId).Add(c => c.IsEdit, true));
            // A pick is taken once the page has loaded the barriers the investigation has.
            page.WaitForAssertion(() => Assert.Contains("Guard rail", page.Find(".comet-lite-barrier-rows-containter").TextContent), Wait);
            Pick(page, "Assign Barrier (If applicable)", "Edge protection");

            await WaitForAsync(() => this.Api.Store.All("investigationbarrier").Any(b => Text(b, "barrierId") == barrierId.ToString() && Text(b, "investigationId") == investigationId.ToString()));
            await WaitForAsync(() => this.Api.Store.Get("investigationevent", eventId)?["investigationBarriers"]?.AsArray().Count == 1);
            page.WaitForAssertion(() => Assert.Contains("Edge protection", page.Find(".comet-lite-barrier-rows-containter").TextContent), Wait);
        }

        /// <summary>
        /// Pictures uploaded in the investigation's attachments are drawn from their own bytes in the gallery, its preview and
        /// its lightbox, and paged through.
        /// </summary>
        [Fact]
        public async Task ImageGallery_DrawsUploadedPicturesFromTheirBytes_AndPagesThroughThem()
        {
            await this.SignInAsync();
            var (investigationId, _, _) = await this.CreateLiteInvestigationAsync("Crane fall");
            var drawn = "data:image/png;base64," + Convert.ToBase64String(Png);
            await this.Services.GetRequiredService<IInvestigationStateUiService>().InitAsync(investigationId);
            var page = this.RenderPage<CometLiteImageGallery>(p => p.Add(c => c.IsEdit, true));

            await this.Dialogs.InvokeAsync(() => { _ = this.Services.GetRequiredService<ICometModalUiService>().ShowInvestigationAttachmentsModal(investigationId, this.Services.GetRequiredService<IInvestigationDocumentUiService>(), false); });
            this.Dialogs.WaitForAssertion(() => this.Dialogs.FindComponent<InputFile>(), Wait);
            foreach (var name in new[] { "crane.png", "hook.png" })
            {
                this.Dialogs.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary(Png, name, contentType: "image/png"));
            }

            this.ClickInDialog("Close");

            page.WaitForAssertion(() => Assert.Equal("(1/2)", page.Find(".count").TextContent), Wait);
            Assert.Equal(drawn, page.Find(".main-image").GetAttribute("src"));
            Assert.Equal(drawn, page.Find(".preview-image").GetAttribute("src"));
            page.Find(".right-arrow").Click();
            page.WaitForAssertion(() => Assert.Equal("(2/2)", page.Find(".count").TextContent), Wait);
            page.Find(".main-image").Click();
            this.Dialogs.WaitForAssertion(() => Assert.Equal(drawn, this.Dialogs.Find(".image-container img").GetAttribute("src")), Wait);
        }

        /// <summary>
        /// The attachments dialog over the gallery draws a picture uploaded in it once the list reaches it again from outside the
        /// upload, as the gallery reloads it when the investigation is refreshed, and is not left showing the images spinner.
        /// </summary>
        [Fact]
        public async Task AttachmentsDialog_DrawsItsPictures_WhenTheListArrivesOutsideTheUpload()
        {
            await this.SignInAsync();
            var (investigationId, _, _) = await this.CreateLiteInvestigationAsync("Hoist fall");
            var attachments = this.Services.GetRequiredService<IInvestigationDocumentUiService>();
            await this.Services.GetRequiredService<IInvestigationStateUiService>().InitAsync(investigationId);
            this.RenderPage<CometLiteImageGallery>(p => p.Add(c => c.IsEdit, true));
            await this.Dialogs.InvokeAsync(() => { _ = this.Services.GetRequiredService<ICometModalUiService>().ShowInvestigationAttachmentsModal(investigationId, attachments, false); });
            this.Dialogs.WaitForAssertion(() => this.Dialogs.FindComponent<InputFile>(), Wait);
            this.Dialogs.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary(Png, "hoist.png", contentType: "image/png"));
            this.Dialogs.WaitForAssertion(() => Assert.Single(this.Dialogs.FindAll(".image-gallery .image-container")), Wait);

            // The gallery's reload, awaited here so that its list has arrived.
            await attachments.LoadAllImagesAsync(investigationId);

            this.Dialogs.WaitForAssertion(() => Assert.Empty(this.Dialogs.FindAll(".image-gallery-spinner")), Wait);
            Assert.Single(this.Dialogs.FindAll(".image-gallery .image-container"));
        }
    }
}
