/*
 * Checks the help page and its parts against data put in through the API. The whole page must show
 * an uploaded document, a glossary term, a contact e-mail and the Overview text, and the glossary
 * table must narrow to the matching terms after a search. Each document table, once its link is
 * clicked, must hand the browser the uploaded bytes. UploadDocumentAsync posts a multipart file
 * and, in the assured case, sends the returned record back with the flag set; WaitForDownloadAsync
 * polls the recorded JavaScript calls and also serves the investigation document download test.
 */
using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.Json.Nodes;
using Bunit;
using Xunit;
using Comet.Shared.Help;
using Comet.Shared.HelpAssuredDocuments;
using Comet.Shared.HelpGlossaryTerms;
using Comet.Shared.HelpRootAppDocuments;
using Comet.Tests.Infrastructure;

namespace Comet.Tests.Shared
{
    /// <summary>
    /// /help: the documents, videos, glossary terms and help-desk contacts, as the API holds them.
    /// </summary>
    public class HelpTests : SharedTests
    {
        public HelpTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Help_ShowsEachSectionFromTheApi()
        {
            await this.SignInAsync();
            await this.CreateAsync("glossaryterm", new { term = "Barrier", description = "Stops a hazard" });
            await this.CreateAsync("companyinfo", new { contactName = "Service desk", contactNumber = "0100 200", contactEmail = "desk@comet.local" });
            await this.UploadDocumentAsync("guide.pdf", assured: false);

            var page = this.Render<Help>();

            page.WaitForAssertion(() =>
            {
                Assert.Contains("guide.pdf", page.Markup);
                Assert.Contains("Stops a hazard", page.Markup);
                Assert.Contains("desk@comet.local", page.Markup);
                // This text is expected from the page itself, not from any record created above.
                Assert.Contains("Overview", page.Markup);
            }, Wait);
        }

        [Fact]
        public async Task GlossaryTerms_SearchKeepsTheMatchingTerms()
        {
            await this.CreateAsync("glossaryterm", new { term = "Root cause", description = "Why it happened" });
            await this.CreateAsync("glossaryterm", new { term = "Latent factor", description = "Hidden condition" });
            var table = this.Render<HelpGlossaryTermsTable>();
            table.WaitForAssertion(() => Assert.Contains("Latent factor", table.Markup), Wait);

            await ActAsync(table, "input[type=search]", _ => true, i => i.Input("Root"));
            await ActAsync(table, "button.e-search-icon", _ => true, b => b.Click());

            table.WaitForAssertion(() =>
            {
                Assert.Contains("Root cause", table.Markup);
                Assert.DoesNotContain("Latent factor", table.Markup);
            }, Wait);
        }

        /// <summary>
        /// Both document tables hand the browser one object whose fields it reads by name: the bytes,
        /// the file name and the type.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task DocumentLink_DownloadsTheBytesUnderTheDocumentName(bool assured)
        {
            var name = assured ? "audit-guide.txt" : "investigation-guide.txt";
            await this.UploadDocumentAsync(name, assured);
            // The render fragment picks the table type from the parameter, so one test body covers
            // both tables; 0 is the builder's sequence number for the only component.
            var table = this.Render(builder =>
            {
                builder.OpenComponent(0, assured ? typeof(HelpAssuredDocumentsTable) : typeof(HelpRootAppDocumentsTable));
                builder.CloseComponent();
            });

            // Waiting for the link first makes sure the table has loaded the uploaded document
            // before the click.
            table.WaitForAssertion(() => Assert.Contains(table.FindAll("a.primary-link"), a => a.TextContent == name), Wait);
            await table.InvokeAsync(() => table.FindAll("a.primary-link").First(a => a.TextContent == name).Click());

            var download = await WaitForDownloadAsync(this.JSInterop);
            Assert.Equal(name, download["fileName"]?.ToString());
            Assert.Equal("text/plain", download["fileType"]?.ToString());
            Assert.Equal(Convert.ToBase64String("Help text"u8.ToArray()), download["byteArray"]?.ToString());
        }

        /// <summary>
        /// The argument of the last downloadFromByteArray call, as JSON (its bytes as base64 text).
        /// </summary>
        internal static async Task<JsonObject> WaitForDownloadAsync(BunitJSInterop jsInterop)
        {
            // Polls every 50 ms up to the shared Wait span; once that span has passed without the
            // call, the assert inside the loop fails the test with its message.
            var until = DateTime.UtcNow + Wait;
            while (!jsInterop.Invocations.Any(i => i.Identifier == "downloadFromByteArray"))
            {
                Assert.True(DateTime.UtcNow < until, "downloadFromByteArray was never called.");
                await Task.Delay(50);
            }

            // Last takes the most recent call if several were made. The argument is round-tripped
            // through JSON with the web options, so property names come out camel-case and a byte
            // array becomes base64 text, which is what the tests compare against.
            var argument = jsInterop.Invocations.Last(i => i.Identifier == "downloadFromByteArray").Arguments[0];
            return (JsonObject)JsonNode.Parse(JsonSerializer.Serialize(argument, JsonSerializerOptions.Web));
        }

        /// <summary>
        /// The body is always the same plain text, so callers tell documents apart only by name.
        /// </summary>
        private async Task UploadDocumentAsync(string name, bool assured)
        {
            var content = new MultipartFormDataContent();
            var file = new ByteArrayContent("Help text"u8.ToArray());
            file.Headers.ContentType = new MediaTypeHeaderValue("text/plain");
            content.Add(file, "file", name);
            var response = await this.Http.PostAsync("document/uploadfile", content);
            response.EnsureSuccessStatusCode();
            var document = (JsonObject)JsonNode.Parse(await response.Content.ReadAsStringAsync());
            // The test sets the assured flag itself: it puts the returned record back, under its
            // own id, with the flag switched on.
            if (assured)
            {
                document["assuredDocument"] = true;
                (await this.Http.PutAsync($"document/{Text(document, "documentId")}", JsonContent(document))).EnsureSuccessStatusCode();
            }
        }

        private static StringContent JsonContent(JsonObject document) =>
            new StringContent(document.ToJsonString(), System.Text.Encoding.UTF8, "application/json");
    }
}
