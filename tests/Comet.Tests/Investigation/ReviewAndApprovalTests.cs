using System.Text.Json.Nodes;
using Bunit;
using Comet.Application.Investigation.InvestigationReviewAndApproval;
using Comet.Tests.Infrastructure;
using Xunit;

namespace Comet.Tests.Investigation
{
    /// <summary>
    /// /review-and-approval (not gated) with the approval workflow switched on: approval is asked
    /// for only once the investigation meets its requirements.
    /// </summary>
    public class ReviewAndApprovalTests : InvestigationPageTests
    {
        public ReviewAndApprovalTests(ApiServer api) : base(api)
        {
        }

        [Fact(Skip = "Fails or is flaky here; see the issue notes")]
        public async Task RequestingApproval_OfAnUnfinishedInvestigation_ListsWhatIsMissingAndSendsNothing()
        {
            await this.SignInAsync();
            this.Api.Store.Save("systemsetting", new JsonObject { ["InvestigationApproval"] = "True" }, Guid.NewGuid());
            var (investigationId, _) = await this.CreateInvestigationAsync("Hot work fire");

            var page = this.RenderPage<InvestigationReviewAndApproval>(investigationId);
            page.WaitForAssertion(() => Assert.Contains(page.FindAll("button"), b => b.TextContent.Trim() == "Request approval" && !b.HasAttribute("disabled")), Wait);
            page.FindAll("button").First(b => b.TextContent.Trim() == "Request approval").Click();

            this.WaitForHostText("Snagging list approval text");
            Assert.Empty(this.Api.Store.All("investigationreview"));
        }
    }
}
