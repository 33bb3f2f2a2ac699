using Bunit;
using Comet.Application.Dashboard;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Tests.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using DashboardResources = Comet.Resources.InvestigateModule.Dashboard.Dashboard;
using Xunit;

namespace Comet.Tests.Investigation
{
    /// <summary>
    /// /investigate's status chart and the table a slice filters, over investigations made through the dashboard's dialog, two
    /// open and one closed from its summary. The class has a stand-in of its own, so the chart counts its tests' investigations
    /// alone and the table lists them on its first page.
    /// </summary>
    public class DashboardStatusTests : InvestigationPageTests
    {
        public DashboardStatusTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task StatusChart_ShowsASliceForEachStatus_SummingToTheInvestigations()
        {
            await this.SignInAsync();
            var before = (await this.Services.GetRequiredService<IInvestigationRestService>().GetReport()).Sum(r => r.Value);
            await this.CreateTwoOpenAndOneClosedAsync("Chart");

            var page = this.RenderWithHost<Dashboard>();

            page.WaitForAssertion(() =>
            {
                Assert.Equal(new[] { "ACT", "Closed" }, Legend(page).Order());
                Assert.Equal((before + 3).ToString(), page.Find(".e-accumulationchart-annotation h2").TextContent.Trim());
            }, Wait);
        }

        [Fact]
        public async Task StatusSlice_LeavesTheRowsOfItsStatus_UntilTheFiltersAreCleared()
        {
            await this.SignInAsync();
            await this.CreateTwoOpenAndOneClosedAsync("Slice");
            var page = this.RenderWithHost<Dashboard>();
            page.WaitForAssertion(() => Assert.Contains("Slice hoist failure", Rows(page)), Wait);

            await page.InvokeAsync(() => page.FindAll(".e-accumulationchart path")[Legend(page).IndexOf("ACT")].Click());

            page.WaitForAssertion(() =>
            {
                Assert.Contains("Slice gas leak", Rows(page));
                Assert.Contains("Slice slip", Rows(page));
                Assert.DoesNotContain("Slice hoist failure", Rows(page));
            }, Wait);
            await ClickAsync(page, DashboardResources.ClearFilters);
            page.WaitForAssertion(() => Assert.Contains("Slice hoist failure", Rows(page)), Wait);
        }

        /// <summary>Two open investigations (gas leak, slip) and one closed (hoist failure), their names starting with the prefix.</summary>
        private async Task CreateTwoOpenAndOneClosedAsync(string prefix)
        {
            await this.CreateInvestigationThroughDialogAsync($"{prefix} gas leak");
            await this.CreateInvestigationThroughDialogAsync($"{prefix} slip");
            await this.CloseFromTheSummaryAsync($"{prefix} hoist failure");
            await this.DisposeComponentsAsync();
        }

        private static List<string> Legend(IRenderedComponent<Dashboard> page) =>
            page.FindAll(".e-accumulationchart-legend li").Select(li => li.TextContent.Trim()).ToList();

        private static string Rows(IRenderedComponent<Dashboard> page) => string.Join("\n", page.FindAll("tr").Select(r => r.TextContent));
    }
}
