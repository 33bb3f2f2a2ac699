using Bunit;
using Comet.Tests.Administration;
using Comet.Tests.Infrastructure;
using AssuredDashboard = Comet.Application.Assured.Dashboard.Dashboard;

namespace Comet.Tests.Assured
{
    /// <summary>
    /// /assured (behind the licence check, rendered directly): the audits the API holds are listed.
    /// </summary>
    public class AssuredDashboardTests : AdminPageTests
    {
        public AssuredDashboardTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Dashboard_ListsTheAuditsOfTheApi()
        {
            await this.SignInAsync();
            await this.CreateAsync("audit", new { title = "Jetty inspection", plannedStartDate = DateTime.Today, plannedEndDate = DateTime.Today.AddDays(1) });

            var page = this.RenderPage<AssuredDashboard>();

            page.WaitForAssertion(() => Assert.Contains("Jetty inspection", page.Markup), Wait);
        }
    }
}
