/*
 * Renders the user reports page against the test API and checks its two views. The login history
 * table is filled by real sign-ins made through the authentication service, and the per-day login
 * chart is fed by login records seeded straight into the store. The history test counts exactly
 * two rows, so it relies on nothing else having written logins where it reads.
 */
using Bunit;
using Xunit;
using Comet.Model.Auth;
using Comet.Services.Interface;
using Comet.Tests.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using UserReportsPage = Comet.Application.Pages.UserReports;

namespace Comet.Tests.Administration
{
    /// <summary>
    /// /admin/user-reports: the login history, written by each sign-in.
    /// </summary>
    public class UserReportsTests : AdminPageTests
    {
        public UserReportsTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task TheLoginHistory_ListsEachSignIn_NewestFirst()
        {
            // Signs in first, so this login is the older one and must land in the second row as
            // Admin User.
            await this.SignInAsync();
            // A second login, as another account, made through the service after the first, so
            // newest-first ordering must put Action Tracker in the top row.
            await this.Services.GetRequiredService<IAuthenticationService>().Login(new AuthModel { EmailAddress = "actions@comet.local", Password = "Comet-Actions-1" }, null);

            var page = this.RenderPage<UserReportsPage>();

            // The assertion is retried until it passes or Wait runs out, so it also covers the
            // time the page takes to load the history.
            page.WaitForAssertion(() =>
            {
                var rows = page.FindAll("tbody tr").Select(r => r.TextContent).ToList();
                Assert.Equal(2, rows.Count);
                Assert.Contains("Action Tracker", rows[0]);
                Assert.Contains("Admin User", rows[1]);
                // Both sign-ins count on the chart, on today's bar.
                Assert.EndsWith(": 2", Assert.Single(page.FindAll(".e-chart rect title")).TextContent);
            }, Wait);
        }
    }

    /// <summary>
    /// /admin/user-reports: the daily login chart (a store of its own, so the history above keeps its two logins).
    /// </summary>
    public class UserReportsChartTests : AdminPageTests
    {
        public UserReportsChartTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public void TheChart_CountsTheLoginsPerDay_FromTheChosenDate()
        {
            // Three seeded logins over two days, two on 7 May and one on 8 May, so the bars must
            // read 2 and 1.
            this.Seed("userlog", new { userName = "Eve Frost", created = new DateTime(2024, 5, 7, 8, 0, 0), type = "Login" });
            this.Seed("userlog", new { userName = "Gil Hart", created = new DateTime(2024, 5, 7, 17, 0, 0), type = "Login" });
            this.Seed("userlog", new { userName = "Eve Frost", created = new DateTime(2024, 5, 8, 8, 0, 0), type = "Login" });
            var page = this.RenderPage<UserReportsPage>();
            page.WaitForAssertion(() => Assert.Equal(new[] { "07-May-2024: 2", "08-May-2024: 1" }, Bars(page)), Wait);

            // Sets the first date input to 8 May; the 7 May bar must then drop out, leaving the
            // single bar for 8 May.
            page.FindAll("input[type=date]")[0].Change("2024-05-08");

            page.WaitForAssertion(() => Assert.Equal(new[] { "08-May-2024: 1" }, Bars(page)), Wait);
        }

        /// <summary>
        /// The text of each bar's tooltip, in the form day: count, using the page's date format.
        /// </summary>
        private static string[] Bars(IRenderedComponent<UserReportsPage> page) =>
            page.FindAll(".e-chart rect title").Select(t => t.TextContent).ToArray();
    }
}
