/*
 * Uploads a plain-text file as an investigation document through the API and renders the download
 * component with the id the API returned. It then checks the JavaScript download call the
 * component makes: the file name, and the bytes, which arrive base64-encoded once the call's
 * argument is serialized to JSON.
 */
using System.Net.Http.Headers;
using System.Text.Json.Nodes;
using Bunit;
using Xunit;
using Comet.Shared.Components.DocumentDownload;
using Comet.Tests.Infrastructure;

namespace Comet.Tests.Shared
{
    /// <summary>
    /// /downloaddocument/{id}: the investigation document's bytes saved under its name.
    /// </summary>
    public class DocumentDownloadTests : SharedTests
    {
        public DocumentDownloadTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task DocumentDownload_SavesTheDocumentsBytesUnderItsName()
        {
            var content = new MultipartFormDataContent();
            var file = new ByteArrayContent("Witness statement"u8.ToArray());
            file.Headers.ContentType = new MediaTypeHeaderValue("text/plain");
            content.Add(file, "file", "statement.txt");
            // The investigation id in the upload path is fresh; only the document id the API
            // returns is used afterwards.
            var response = await this.Http.PostAsync($"investigationdocument/uploadfile/{Guid.NewGuid()}", content);
            response.EnsureSuccessStatusCode();
            var document = (JsonObject)JsonNode.Parse(await response.Content.ReadAsStringAsync());

            // Rendering alone is expected to start the download; no click follows.
            this.Render<DocumentDownload>(p => p.Add(d => d.InvestigationDocumentId, Guid.Parse(Text(document, "investigationDocumentId"))));

            var download = await HelpTests.WaitForDownloadAsync(this.JSInterop);
            Assert.Equal("statement.txt", download["fileName"]?.ToString());
            Assert.Equal(Convert.ToBase64String("Witness statement"u8.ToArray()), download["byteArray"]?.ToString());
        }
    }
}
