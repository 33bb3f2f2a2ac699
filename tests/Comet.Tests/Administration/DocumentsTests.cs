/*
 * Tests the documents page against the API's document resource. It covers uploading through the
 * page's InputFile, reading the bytes back through IDocumentUiService, editing the name and
 * deleting after confirmation. Edit and delete tests seed their file by posting multipart form
 * data straight to the upload route, so they do not depend on the upload UI.
 */
using System.Reactive.Linq;
using System.Text;
using Bunit;
using Xunit;
using Comet.Services.Interface;
using Comet.Tests.Infrastructure;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using DocumentsPage = Comet.Application.Administration.Documents.Documents;

namespace Comet.Tests.Administration
{
    /// <summary>
    /// /admin/documents: uploading a document, downloading it again, editing its details and
    /// deleting it.
    /// </summary>
    public class DocumentsTests : AdminPageTests
    {
        public DocumentsTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Upload_StoresTheFile_ListsIt_AndDownloadsTheSameBytes()
        {
            var page = this.RenderPage<DocumentsPage>();
            // The page's list, once loaded (an empty list looks the same before); a load answered after the upload would drop the file.
            await this.Services.GetRequiredService<IDocumentUiService>().Documents.FirstAsync().Timeout(Wait);

            // bUnit feeds a small text file to the page's InputFile, so the stored bytes are known
            // exactly.
            page.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText("Lessons learned", "lessons.txt", contentType: "text/plain"));

            page.WaitForAssertion(() => Assert.Contains("lessons.txt", page.Markup), Wait);
            // Single fails if the file is missing from the API or was stored twice.
            var document = (await this.ListAsync("document")).Single(d => Text(d, "name") == "lessons.txt");
            // Downloads through the same UI service the page uses, by the id taken from the API
            // list, and compares the decoded text with what was uploaded.
            var bytes = await this.Services.GetRequiredService<IDocumentUiService>().DownloadFileByteAsync(Guid.Parse(Text(document, "documentId")));
            Assert.Equal("Lessons learned", Encoding.UTF8.GetString(bytes));
        }

        [Fact]
        public async Task Edit_RequiresTheName_ThenSavesTheDetails()
        {
            var document = await this.CreateDocumentAsync("manual.pdf");
            var page = this.RenderPage<DocumentsPage>();

            ClickInRow(page, "manual.pdf", "Edit");
            // Clearing the loaded name triggers the required message on save.
            this.DialogInput("Name", "manual.pdf").Change("");
            this.ClickInDialog("Save");
            this.WaitForDialogText("The Name field is required.");

            this.DialogInput("Name").Change("Operating manual");
            this.ClickInDialog("Save");

            this.WaitForDialogsClosed();
            // The id check proves the details of the seeded document were changed in place.
            await this.WaitForApiAsync("document", documents => documents.Any(d => Text(d, "documentId") == Text(document, "documentId") && Text(d, "name") == "Operating manual"));
        }

        [Fact]
        public async Task Delete_AsksFirst_ThenRemovesTheDocument()
        {
            var document = await this.CreateDocumentAsync("old-policy.pdf");
            var page = this.RenderPage<DocumentsPage>();

            ClickInRow(page, "old-policy.pdf", "Delete");
            this.WaitForDialogText("Are you sure you want to delete \"old-policy.pdf\"?");
            this.ClickInDialog("Yes");

            await this.WaitForApiAsync("document", documents => documents.All(d => Text(d, "documentId") != Text(document, "documentId")));
        }

        /// <summary>
        /// Uploads a small file under the given name and returns the API's reply parsed as a JSON
        /// object, from which callers read the new document's id.
        /// </summary>
        private async Task<System.Text.Json.Nodes.JsonObject> CreateDocumentAsync(string fileName)
        {
            // The bytes go in a form part named file, carrying the file name the tests later look
            // for in the rows.
            using var content = new MultipartFormDataContent { { new ByteArrayContent(Encoding.UTF8.GetBytes("content")), "file", fileName } };
            var response = await this.Http.PostAsync("document/uploadfile", content);
            // Fails the test at once if the upload is rejected, before the reply is parsed.
            response.EnsureSuccessStatusCode();
            return (System.Text.Json.Nodes.JsonObject)System.Text.Json.Nodes.JsonNode.Parse(await response.Content.ReadAsStringAsync());
        }
    }
}
