using Bunit;
using Comet.Application.ActionTracker;
using Comet.Model.Auth;
using Comet.Services.Interface;
using Comet.Tests.Administration;
using Comet.Tests.Infrastructure;
using Xunit;
using Microsoft.Extensions.DependencyInjection;

namespace Comet.Tests.CometLite
{
    /// <summary>
    /// The action tracker's status cards: one a status, an overdue action counted as overdue, each
    /// card's share of all actions and its ring of that status against the rest.
    /// </summary>
    public class ActionStatsTests : AdminPageTests
    {
        public ActionStatsTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Stats_CountByShownStatus_WithShareAndRing()
        {
            await this.SignInAsync();
            await this.CreateAsync("actionentity", new { name = "A", status = "OPE" });
            await this.CreateAsync("actionentity", new { name = "B", status = "OPE" });
            await this.CreateAsync("actionentity", new { name = "C", status = "OPE", dueDate = DateTime.Today.AddDays(-1) });
            await this.CreateAsync("actionentity", new { name = "D", status = "CMP", dueDate = DateTime.Today.AddDays(-1) });
            var viewModel = this.Services.GetRequiredService<ActionsDashboardViewModel>();

            await viewModel.InitAsync();

            Assert.Equal(new Dictionary<string, int> { ["OPE"] = 2, ["OVD"] = 1, ["CMP"] = 1 }, viewModel.ActionStats);
            Assert.Equal(50, viewModel.GetStatusCardPercentage(2));
            Assert.Equal(new[] { ("OPE", 2), ("Remaining", 2) }, viewModel.GetActionStatusCardData("OPE").Select(s => (s.Name, s.Count)));
            Assert.Equal(new[] { ("Remaining", 4) }, viewModel.GetActionStatusCardData("PND").Select(s => (s.Name, s.Count)));
        }
    }

    /// <summary>
    /// The action tracker's filter: a card keeps only its status and is marked, clearing brings
    /// every action back; before the first load a card does nothing.
    /// </summary>
    public class ActionFilterTests : AdminPageTests
    {
        public ActionFilterTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Filter_KeepsTheCardsStatus_AndClearingRestoresAll()
        {
            await this.SignInAsync();
            await this.CreateAsync("actionentity", new { name = "Open one", status = "OPE" });
            await this.CreateAsync("actionentity", new { name = "Late one", status = "OPE", dueDate = DateTime.Today.AddDays(-2) });
            var viewModel = this.Services.GetRequiredService<ActionsDashboardViewModel>();

            viewModel.FilterByActionStatus("OVD");
            Assert.Null(viewModel.SelectedStatus);

            await viewModel.InitAsync();
            viewModel.FilterByActionStatus("OVD");

            Assert.Equal(new[] { "Late one" }, viewModel.Actions.Select(a => a.Name));
            Assert.Equal("card-shadow", viewModel.GetCardStyle("OVD"));
            Assert.Equal("", viewModel.GetCardStyle("OPE"));

            await viewModel.ClearFilters();

            Assert.Equal(2, viewModel.Actions.Count);
            Assert.Null(viewModel.SelectedStatus);
        }
    }

    /// <summary>
    /// Only an administrator may reopen an action, and only a completed one; reopening makes it
    /// open again.
    /// </summary>
    public class ActionReopenTests : AdminPageTests
    {
        public ActionReopenTests(ApiServer api) : base(api)
        {
        }

        [Theory]
        [InlineData(AdminEmail, AdminPassword, true)]
        [InlineData("actions@comet.local", "Comet-Actions-1", false)]
        public async Task Reopen_IsOfferedOnlyToAnAdministrator_ForACompletedAction(string email, string password, bool offered)
        {
            await this.Services.GetRequiredService<IAuthenticationService>().Login(new AuthModel { EmailAddress = email, Password = password }, null);
            var done = await this.CreateAsync("actionentity", new { name = $"Done {email}", status = "CMP" });
            await this.CreateAsync("actionentity", new { name = $"Open {email}", status = "OPE" });

            var page = this.RenderPage<ActionsDashboard>();
            page.WaitForAssertion(() => Assert.Contains($"Open {email}", page.Markup), Wait);

            Assert.Equal(offered, ReopenButton(page, $"Done {email}") is not null);
            Assert.Null(ReopenButton(page, $"Open {email}"));
            if (offered)
            {
                // Found and clicked in one step on the renderer: the grid may render again in between otherwise.
                await page.InvokeAsync(() => ReopenButton(page, $"Done {email}").Click());
                await this.WaitForApiAsync("actionentity", actions => actions.Any(a => Text(a, "actionEntityId") == Text(done, "actionEntityId") && Text(a, "status") == "OPE"));
            }
        }

        private static AngleSharp.Dom.IElement ReopenButton(IRenderedComponent<ActionsDashboard> page, string action) =>
            page.FindAll("tr").Where(r => r.TextContent.Contains(action))
                .SelectMany(r => r.QuerySelectorAll("button")).FirstOrDefault(b => b.TextContent.Trim() == "Reopen");
    }
}
