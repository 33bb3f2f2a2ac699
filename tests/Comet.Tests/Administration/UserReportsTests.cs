using Bunit;
using Xunit;
using Comet.Tests.Infrastructure;
using UserReportsPage = Comet.Application.Pages.UserReports;

namespace Comet.Tests.Administration
{
    /// <summary>
    /// /admin/user-reports: the login history and the daily login chart.
    /// </summary>
    public class UserReportsTests : AdminPageTests
    {
        public UserReportsTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public void TheLoginHistory_ListsTheLogins_NewestFirst()
        {
            this.Seed("userlog", new { userName = "Ann Baker", created = new DateTime(2024, 3, 5, 9, 30, 0), type = "Login" });
            this.Seed("userlog", new { userName = "Carl Diaz", created = new DateTime(2024, 3, 6, 8, 15, 0), type = "Login" });

            var page = this.RenderPage<UserReportsPage>();

            page.WaitForAssertion(() =>
            {
                var rows = page.FindAll("tbody tr").Select(r => r.TextContent).ToList();
                Assert.Equal(2, rows.Count);
                Assert.Contains("Carl Diaz", rows[0]);
                Assert.Contains("06-Mar-2024 08:15", rows[0]);
                Assert.Contains("Ann Baker", rows[1]);
            }, Wait);
        }
    }
}
