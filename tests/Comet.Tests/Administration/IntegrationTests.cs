/*
 * Drives the integration admin page through bUnit and checks four things: the run grid's rows, the
 * grid's provider filter, the effect of the Integration setting, and the log formatting done when
 * a row is expanded. Page tests set the CometSettings switch first, seed runs and then render.
 * Every check is polled with WaitForAssertion because the grid fills asynchronously. The log test
 * skips the page and calls the view model resolved from the test services directly.
 */
using Bunit;
using Xunit;
using Comet.Common.Settings;
using Comet.Tests.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using IntegrationPage = Comet.Application.Administration.Integration.Integration;

namespace Comet.Tests.Administration
{
    /// <summary>
    /// /admin/integration: the integration runs, read page by page through the grid's data adaptor.
    /// </summary>
    public class IntegrationTests : AdminPageTests
    {
        /// <summary>
        /// The ApiServer fixture is passed straight to AdminPageTests, the base class whose helpers
        /// these tests call.
        /// </summary>
        public IntegrationTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public void TheRuns_AreListed_WithARepeatOnlyForAFinishedRunThatAllowsIt()
        {
            // The switch is set before rendering so the page reads it on first load.
            this.SwitchIntegration(true);
            this.Seed("integrationrun", new { integrationRunId = 11, provider = "Payroll", pipeline = "Import staff", status = "OK", allowRepeatRun = true, created = new DateTime(2024, 4, 2, 6, 0, 0) });
            // Both runs share a provider and both allow repeat runs. Only the status differs (OK
            // against RUN), so that is the one thing deciding whether the repeat control shows.
            this.Seed("integrationrun", new { integrationRunId = 12, provider = "Payroll", pipeline = "Import sites", status = "RUN", allowRepeatRun = true, created = new DateTime(2024, 4, 2, 7, 0, 0) });

            var page = this.RenderPage<IntegrationPage>();

            page.WaitForAssertion(() =>
            {
                // Single rather than First, so a duplicated row for the same pipeline also fails
                // the assertion.
                var staff = page.FindAll("tr.e-row").Single(r => r.TextContent.Contains("Import staff"));
                var sites = page.FindAll("tr.e-row").Single(r => r.TextContent.Contains("Import sites"));
                // The repeat control is found by its title attribute. It must be present on the OK
                // run and absent on the running one.
                Assert.NotNull(staff.QuerySelector("[title=RepeatRun]"));
                Assert.Null(sites.QuerySelector("[title=RepeatRun]"));
            }, Wait);
        }

        [Fact]
        public async Task FilteringTheProvider_ShowsOnlyThatProvidersRuns()
        {
            this.SwitchIntegration(true);
            // Two providers with one run each, so the filter result can be read off each pipeline
            // name.
            this.Seed("integrationrun", new { integrationRunId = 21, provider = "Finance", pipeline = "Cost centres", status = "OK" });
            this.Seed("integrationrun", new { integrationRunId = 22, provider = "Training", pipeline = "Course records", status = "OK" });
            var page = this.RenderPage<IntegrationPage>();
            // Waits for the second run so the filter menu lists both providers before it is
            // opened.
            page.WaitForAssertion(() => Assert.Contains("Course records", page.Markup), Wait);

            // Each tick renders the list again with new handlers, so the filter is opened, ticked and applied on the
            // renderer's dispatcher: a tick sent from the test thread may land after that render and be lost.
            await page.InvokeAsync(() => page.FindAll("th").First(th => th.TextContent.Contains("Provider")).QuerySelector("button.e-filtermenudiv").Click());
            // The checkbox list fills in after the menu opens, so the test waits for the Finance
            // entry before ticking anything.
            page.WaitForAssertion(() => Assert.Contains(page.FindAll(".e-checkboxlist label"), l => l.TextContent.Trim() == "Finance"), Wait);
            await page.InvokeAsync(() =>
            {
                // The first entry is cleared before Finance is ticked. OK is pressed in the same
                // dispatcher call, so no render can come between the ticks and the apply.
                page.FindAll(".e-checkboxlist label").First().QuerySelector("input").Change(false);
                page.FindAll(".e-checkboxlist label").First(l => l.TextContent.Trim() == "Finance").QuerySelector("input").Change(true);
                page.Find(".e-flmenu-okbtn").Click();
            });

            page.WaitForAssertion(() =>
            {
                // Both checks sit in one wait, so it passes only once the filtered data has
                // replaced the first load.
                Assert.Contains("Cost centres", page.Markup);
                Assert.DoesNotContain("Course records", page.Markup);
            }, Wait);
        }

        [Fact]
        public void WithIntegrationSwitchedOff_NoRunIsListed()
        {
            this.SwitchIntegration(false);
            this.Seed("integrationrun", new { integrationRunId = 31, provider = "Quality", pipeline = "Audit import", status = "OK" });

            var page = this.RenderPage<IntegrationPage>();

            // The empty-row marker shows the grid finished loading with no data. Without it, the
            // absence check below could pass just because rows had not arrived yet.
            page.WaitForAssertion(() => Assert.NotNull(page.Find("tr.e-emptyrow")), Wait);
            Assert.DoesNotContain("Audit import", page.Markup);
        }

        [Fact]
        public void AnExpandedRunsLog_FormatsTheErrorAfterOneHoldingADate()
        {
            // The view model is taken from the test's service container and called directly; no
            // page is rendered.
            var viewModel = this.Services.GetRequiredService<Comet.Application.Administration.Integration.IntegrationViewModel>();
            // The first entry nests a datetime span inside an error span. The second is a plain
            // error, checked to be formatted correctly after the nested one.
            var run = new Comet.Model.Models.Integration.IntegrationRunModel
            {
                Log = "<span data-type=\"error\">Row 4 refused at <span data-type=\"datetime\">Tue, 02 Apr 2024 06:00:00 GMT</span></span>\n"
                    + "<span data-type=\"error\">Row 9 refused</span>"
            };

            // RowExpanded fills LogHtml on the very object passed in, and the assertion reads it
            // back from there.
            viewModel.RowExpanded(run);

            Assert.Contains("<b class=\"text-danger\">Row 9 refused</b>", run.LogHtml);
        }

        /// <summary>Integration is a configuration switch (no licence flag), off unless configured on.</summary>
        private void SwitchIntegration(bool on) => this.Services.Configure<CometSettings>(settings => settings.Integration = on);
    }
}
