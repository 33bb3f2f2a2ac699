using Bunit;
using Comet.Tests.Infrastructure;
using AssuredDashboard = Comet.Application.Assured.Dashboard.Dashboard;

namespace Comet.Tests.Assured
{
    /// <summary>
    /// /assured (behind the licence check, rendered directly): the audits the API holds are listed with their progress.
    /// </summary>
    public class AssuredDashboardTests : AuditPageTests
    {
        public AssuredDashboardTests(ApiServer api) : base(api)
        {
        }

        /// <summary>A new audit made on the dashboard's dialog is as planned (not over due) and none of its two questions is answered.</summary>
        [Fact]
        public async Task Dashboard_ListsANewAudit_WithItsProgress()
        {
            await this.SignInAsync();
            await this.CreateTemplateAsync("Jetty template", false, Array.Empty<string>(), ("Jetty", "Ladders", "Are the ladders fixed?"), ("Jetty", "Lights", "Do the lights work?"));
            await this.CreateAuditAsync("Jetty inspection", "Jetty template", start: false);

            var page = this.RenderPage<AssuredDashboard>();

            page.WaitForAssertion(() => Assert.Equal(new[] { "Requested", "0" },
                page.FindAll("tr").Single(r => r.TextContent.Contains("Jetty inspection")).QuerySelectorAll("td").Skip(5).Take(2).Select(c => c.TextContent.Trim())), Wait);
        }

        /// <summary>An audit archived from the Audits table leaves it.</summary>
        [Fact]
        public async Task Dashboard_AnArchivedAudit_LeavesTheAuditsTable()
        {
            await this.SignInAsync();
            await this.CreateTemplateAsync("Pier template", false, Array.Empty<string>(), ("Pier", "Fenders", "Are the fenders sound?"));
            await this.CreateAuditAsync("Pier inspection", "Pier template", start: false);
            var page = this.RenderPage<AssuredDashboard>();

            page.WaitForAssertion(() => page.FindAll("tr").Single(r => r.TextContent.Contains("Pier inspection")).QuerySelector("button[title=Archive]").Click(), Wait);

            page.WaitForAssertion(() => Assert.DoesNotContain(page.FindAll("tr"), r => r.TextContent.Contains("Pier inspection")), Wait);
        }
    }
}
