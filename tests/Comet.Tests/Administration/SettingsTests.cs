/*
 * Checks the settings page's save and upload paths. Tests write starting values straight to
 * pdfsetting/settings over HTTP and render the page. They wait until the stored login message has
 * ticked its box, then change the form and press Save. Results are polled from the same endpoint,
 * where booleans read back as "True" or "False". Template uploads go through the page's first
 * InputFile and are checked on the pdfsetting list and on the is-uploaded marker.
 */
using System.Net.Http.Json;
using AngleSharp.Html.Dom;
using Bunit;
using Xunit;
using Comet.Tests.Infrastructure;
using Microsoft.AspNetCore.Components.Forms;
using SettingsPage = Comet.Application.Administration.Settings.Settings;

namespace Comet.Tests.Administration
{
    /// <summary>
    /// /admin/settings: saving each setting and uploading the report templates.
    /// </summary>
    public class SettingsTests : AdminPageTests
    {
        /// <summary>
        /// This box is ticked only once a stored login message has loaded, so its tick is used as
        /// the sign that the page has read the stored values.
        /// </summary>
        private const string LoginMessageBox = "Login Notification";

        public SettingsTests(ApiServer api) : base(api)
        {
        }

        /// <summary>
        /// Each row pairs a box's visible label with the key it is stored under. The two do not
        /// always match word for word, as AddGroupUsers shows.
        /// </summary>
        [Theory]
        [InlineData("Investigation Approval", "InvestigationApproval")]
        [InlineData("Mandatory SID Tile Review", "MandatorySidTileReview")]
        [InlineData("Mandatory COMET Factor Evidence Review", "MandatoryCometFactorEvidenceReview")]
        [InlineData("Third Party COMET Factor Opt Out", "ThirdPartyCometFactorOptOut")]
        [InlineData("Unique Assignment of Barriers and Changes", "UniqueAssignmentOfBarriersAndChanges")]
        [InlineData("Assign Group Users To Investigations On Creation", "AddGroupUsers")]
        [InlineData("System Admin Legally Privileged Access", "SystemAdminAccessToLp")]
        [InlineData("Enable Case Approval Workflow", "CaseApproval")]
        [InlineData("Mandatory Barrier Evaluation", "MandatoryBarrierEvaluation")]
        public async Task Save_StoresTheTickedSetting(string label, string name)
        {
            // The setting starts stored as False, so a stored True proves the save.
            var page = await this.RenderLoadedAsync((name, "False"));

            Box(page, label).Change(true);
            ClickInPage(page, "Save");

            await this.WaitForSettingAsync(name, "True");
            // The login message seeded by RenderLoadedAsync must survive a save that only changes
            // a checkbox.
            await this.WaitForSettingAsync("LoginNotificationMessage", "Welcome");
        }

        [Fact]
        public async Task Save_StoresTheActionNotificationDay_AndTheLoginMessage()
        {
            // The day starts as 1, and choosing Friday is expected to store 5.
            var page = await this.RenderLoadedAsync(("ActionNotificationsEnabled", "False"), ("ActionNotificationWeeklyScheduleDay", "1"));

            Box(page, "Action Notifications").Change(true);
            // The day dropdown is found by its container's text and clicked inside a wait, so the
            // click retries until the dropdown has rendered.
            page.WaitForAssertion(() => page.FindAll(".ddl-container").First(d => d.TextContent.Contains("Day")).QuerySelector("[role=combobox]").Click(), Wait);
            page.WaitForAssertion(() => page.FindAll("li.e-list-item").First(li => li.TextContent.Trim() == "Friday").Click(), Wait);
            // The selector accepts either a textarea or an input, so the test works with whichever
            // element the message box renders.
            page.Find(".textbox-container textarea, .textbox-container input").Change("Planned outage on Sunday");
            ClickInPage(page, "Save");

            await this.WaitForSettingAsync("ActionNotificationsEnabled", "True");
            await this.WaitForSettingAsync("ActionNotificationWeeklyScheduleDay", "5");
            await this.WaitForSettingAsync("LoginNotificationMessage", "Planned outage on Sunday");
        }

        [Fact]
        public async Task TurningApprovalOff_ClearsAndLocksTheReview()
        {
            // Both settings start True, so the dependent box begins ticked.
            var page = await this.RenderLoadedAsync(("InvestigationApproval", "True"), ("InvestigationReview", "True"));
            Assert.True(Box(page, "Investigation Review").IsChecked);

            Box(page, "Investigation Approval").Change(false);

            // Unticking approval is expected to clear the dependent box and disable it. The save
            // that follows then stores it as False.
            page.WaitForAssertion(() => Assert.False(Box(page, "Investigation Review").IsChecked), Wait);
            Assert.True(Box(page, "Investigation Review").IsDisabled);
            ClickInPage(page, "Save");
            await this.WaitForSettingAsync("InvestigationReview", "False");
        }

        [Fact]
        public async Task UploadingATemplate_StoresItForItsReportType_AndMarksItUploaded()
        {
            var page = await this.RenderLoadedAsync();
            // Nothing may be marked uploaded before the file is sent.
            Assert.Empty(page.FindAll(".is-uploaded"));

            // The page's first InputFile is the one used, and its template is expected under
            // reportType 0.
            page.FindComponents<InputFile>()[0].UploadFiles(InputFileContent.CreateFromText("template", "full-report.docx",
                contentType: "application/vnd.openxmlformats-officedocument.wordprocessingml.document"));

            // The listing reports hasValue instead of returning the file, so that flag is what
            // gets polled.
            await this.WaitForApiAsync("pdfsetting", settings => settings.Any(s => Text(s, "reportType") == "0" && Text(s, "hasValue") == "true"));
            page.WaitForAssertion(() => Assert.Single(page.FindAll(".is-uploaded")), Wait);
        }

        /// <summary>
        /// Stores the given settings (and a login message), then renders the page once it shows the
        /// saved values: the stored message ticks its box only then, and a box ticked before would
        /// be reset by that load.
        /// </summary>
        private async Task<IRenderedComponent<SettingsPage>> RenderLoadedAsync(params (string Name, string Value)[] stored)
        {
            // ToDictionary throws on a repeated name, so each setting may be passed only once.
            var values = stored.ToDictionary(s => s.Name, s => s.Value);
            // The login message is always written and replaces any passed in, because the
            // readiness wait below depends on its box.
            values["LoginNotificationMessage"] = "Welcome";
            (await this.Http.PutAsJsonAsync("pdfsetting/settings", values)).EnsureSuccessStatusCode();
            var page = this.RenderPage<SettingsPage>();
            // Returns only after the login box is ticked, so a caller's later ticks are not undone
            // by the page's load.
            page.WaitForAssertion(() => Assert.True(Box(page, LoginMessageBox).IsChecked), Wait);
            return page;
        }

        private static IHtmlInputElement Box(IRenderedComponent<SettingsPage> page, string label) =>
            (IHtmlInputElement)page.FindAll("label.e-checkbox-wrapper").First(l => l.TextContent.Trim() == label).QuerySelector("input");

        private async Task WaitForSettingAsync(string name, string value)
        {
            // The deadline uses the same Wait span as the page waits.
            var until = DateTime.UtcNow + Wait;
            // Each pass reads the whole settings object and compares one key's text. A missing key
            // gives null and keeps the loop polling.
            while (System.Text.Json.Nodes.JsonNode.Parse(await this.Http.GetStringAsync("pdfsetting/settings"))[name]?.ToString() != value)
            {
                // Fails with a message once the deadline passes instead of looping forever.
                Assert.True(DateTime.UtcNow < until, $"The setting {name} was never stored as {value}.");
                await Task.Delay(50);
            }
        }
    }

    /// <summary>
    /// /admin/settings: an unsaved tick while a template is uploaded (a store of its own, so the upload above starts
    /// with none uploaded).
    /// </summary>
    public class SettingsUnsavedTickTests : AdminPageTests
    {
        public SettingsUnsavedTickTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task UploadingATemplate_KeepsAnUnsavedTickToSave()
        {
            (await this.Http.PutAsJsonAsync("pdfsetting/settings", new Dictionary<string, string> { ["LoginNotificationMessage"] = "Welcome" })).EnsureSuccessStatusCode();
            var page = this.RenderPage<SettingsPage>();
            IHtmlInputElement Box(string label) =>
                (IHtmlInputElement)page.FindAll("label.e-checkbox-wrapper").First(l => l.TextContent.Trim() == label).QuerySelector("input");
            // Same readiness wait as RenderLoadedAsync: a tick made before the load would be
            // reset.
            page.WaitForAssertion(() => Assert.True(Box("Login Notification").IsChecked), Wait);

            // The box is ticked but not saved before the upload, so the test shows the upload
            // keeps the tick and leaves it savable.
            Box("Mandatory SID Tile Review").Change(true);
            page.FindComponents<InputFile>()[0].UploadFiles(InputFileContent.CreateFromText("template", "full-report.docx",
                contentType: "application/vnd.openxmlformats-officedocument.wordprocessingml.document"));
            page.WaitForAssertion(() => Assert.Single(page.FindAll(".is-uploaded")), Wait);

            // Save must still be enabled after the upload for the pending tick to be saved.
            Assert.False(page.FindAll("button").First(b => b.TextContent.Trim() == "Save").HasAttribute("disabled"));
            ClickInPage(page, "Save");
            // Same polling as WaitForSettingAsync, written inline because that helper is private
            // to the other class.
            var until = DateTime.UtcNow + Wait;
            while (System.Text.Json.Nodes.JsonNode.Parse(await this.Http.GetStringAsync("pdfsetting/settings"))["MandatorySidTileReview"]?.ToString() != "True")
            {
                Assert.True(DateTime.UtcNow < until, "The tick was never saved.");
                await Task.Delay(50);
            }
        }
    }
}
