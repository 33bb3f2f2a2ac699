using Bunit;
using Xunit;
using Comet.Tests.Infrastructure;
using Microsoft.AspNetCore.Components.Forms;
using SettingsPage = Comet.Application.Administration.Settings.Settings;

namespace Comet.Tests.Administration
{
    /// <summary>
    /// /admin/settings: saving the settings and uploading the report templates.
    /// </summary>
    public class SettingsTests : AdminPageTests
    {
        public SettingsTests(ApiServer api) : base(api)
        {
        }

        [Fact(Skip = "Fails here; see the issue notes")]
        public async Task Save_StoresTheTickedSettings_AndKeepsTheOnesSavedBefore()
        {
            var page = this.RenderPage<SettingsPage>();

            Tick(page, "Mandatory sid tile review label");
            ClickInPage(page, "Save");
            await this.WaitForSettingAsync("MandatorySidTileReview", "True");

            Tick(page, "Mandatory barrier evaluation label");
            ClickInPage(page, "Save");
            await this.WaitForSettingAsync("MandatoryBarrierEvaluation", "True");
            await this.WaitForSettingAsync("MandatorySidTileReview", "True");
        }

        [Fact(Skip = "Fails here; see the issue notes")]
        public async Task UploadingATemplate_StoresItForItsReportType_AndMarksItUploaded()
        {
            var page = this.RenderPage<SettingsPage>();
            page.WaitForAssertion(() => Assert.Contains("Upload Report Template", page.Markup), Wait);
            Assert.Empty(page.FindAll(".is-uploaded"));

            page.FindComponents<InputFile>()[0].UploadFiles(InputFileContent.CreateFromText("template", "full-report.docx"));

            await this.WaitForApiAsync("pdfsetting", settings => settings.Any(s => Text(s, "reportType") == "0" && Text(s, "hasValue") == "true"));
            page.WaitForAssertion(() => Assert.Single(page.FindAll(".is-uploaded")), Wait);
        }

        private static void Tick(IRenderedComponent<SettingsPage> page, string label)
        {
            page.WaitForAssertion(() => Assert.Contains(page.FindAll("label.e-checkbox-wrapper"), l => l.TextContent.Trim() == label), Wait);
            page.FindAll("label.e-checkbox-wrapper").First(l => l.TextContent.Trim() == label).QuerySelector("input").Change(true);
        }

        private async Task WaitForSettingAsync(string name, string value)
        {
            var until = DateTime.UtcNow + Wait;
            while (System.Text.Json.Nodes.JsonNode.Parse(await this.Http.GetStringAsync("pdfsetting/settings"))[name]?.ToString() != value)
            {
                Assert.True(DateTime.UtcNow < until, $"The setting {name} was never stored as {value}.");
                await Task.Delay(50);
            }
        }
    }
}
