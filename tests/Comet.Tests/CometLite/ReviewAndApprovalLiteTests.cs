using System.Text.Json.Nodes;
using Bunit;
using Comet.Application.CometLite.CometLiteReviewAndApproval;
using Comet.Tests.Infrastructure;
using Xunit;

namespace Comet.Tests.CometLite
{
    /// <summary>
    /// /review-and-approval-lite (not gated) with the approval workflow switched on: approval is
    /// asked for only once the investigation meets the COMET Lite requirements, and then goes to
    /// the approver chosen, who answers it.
    /// </summary>
    public class ReviewAndApprovalLiteTests : CometLitePageTests
    {
        public ReviewAndApprovalLiteTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task RequestingApproval_WithTheNotepadEmpty_ListsWhatIsMissingAndSendsNothing()
        {
            await this.SignInAsync();
            this.Api.Store.Save("systemsetting", new JsonObject { ["InvestigationApproval"] = "True" }, Guid.NewGuid());
            var (investigationId, _, _) = this.SeedLiteInvestigation("Hot work fire");

            this.RequestApproval(investigationId);

            this.WaitForDialogText("Note pad category warning");
            Assert.DoesNotContain(this.Api.Store.All("investigationreview"), r => Text(r, "entityId") == investigationId.ToString());
        }

        [Fact]
        public async Task RequestingApproval_OfAFinishedInvestigation_SendsItToTheChosenApprover()
        {
            await this.SignInAsync();
            this.Api.Store.Save("systemsetting", new JsonObject { ["InvestigationApproval"] = "True" }, Guid.NewGuid());
            var approverId = Guid.NewGuid();
            this.Api.Store.Save("user", new JsonObject { ["firstname"] = "Ann", ["lastname"] = "Lee", ["emailAddress"] = "ann.lee@comet.local" }, approverId);
            var investigationId = this.SeedFinishedLiteInvestigation("Forklift collision");

            this.RequestApproval(investigationId);
            Pick(this.Dialogs, "Approvers*", "Ann Lee (ann.lee@comet.local)");
            // The pick is taken on leaving the list.
            await this.Dialogs.InvokeAsync(() => this.Dialogs.Find(".e-multiselect").FocusOut());
            this.Dialogs.Find("textarea[placeholder='Details*']").Change("Ready for sign-off.");
            this.ClickInDialog("Send");

            await WaitForAsync(() => this.Api.Store.All("investigationreview").Any(r => Text(r, "entityId") == investigationId.ToString()
                && Text(r, "isApproval") == "true" && r["reviewUserIds"]?.ToJsonString().Contains(approverId.ToString()) == true));
        }

        [Theory]
        [InlineData(true, "APP")]
        [InlineData(false, "REJ")]
        public async Task Approver_AnswersTheRequestWithAComment(bool approve, string status)
        {
            await this.SignInAsync();
            var adminId = "5f0c3a52-8d1e-4b7a-9c61-2e4f8a9b0d13";
            var investigationId = this.SeedFinishedLiteInvestigation("Ladder fall");
            var reviewId = Guid.NewGuid();
            this.Api.Store.Save("investigationreview", new JsonObject
            {
                ["entityId"] = investigationId.ToString(), ["isApproval"] = true, ["closed"] = false, ["details"] = "Please approve.",
                ["dueDate"] = DateTimeOffset.UtcNow.AddDays(7).ToString("o"), ["createdAt"] = DateTimeOffset.UtcNow.ToString("o"),
                ["createdByUserId"] = Guid.NewGuid().ToString(), ["reviewUserIds"] = new JsonArray(adminId), ["comments"] = new JsonArray(),
                ["createdByUser"] = new JsonObject { ["firstname"] = "Ann", ["lastname"] = "Lee" },
                ["reviewUsers"] = new JsonArray(new JsonObject { ["userId"] = adminId, ["firstname"] = "Admin", ["lastname"] = "User" }),
            }, reviewId);

            var page = this.RenderPage<CometLiteReviewAndApprovalDetail>(p => p.Add(c => c.InvestigationId, investigationId).Add(c => c.ReviewId, reviewId));
            page.WaitForAssertion(() => page.Find("textarea"), Wait);
            page.Find("textarea").Input(approve ? "All in order." : "Add the witness statements.");
            ClickInPage(page, approve ? "Approve" : "Request changes");

            await WaitForAsync(() => this.Api.Store.All("investigationreview").Any(r =>
                r["comments"] is JsonArray comments && comments.OfType<JsonObject>().Any(c => Text(c, "status") == status)));
        }

        private void RequestApproval(Guid investigationId)
        {
            var page = this.RenderPage<CometLiteReviewAndApproval>(p => p.Add(c => c.InvestigationId, investigationId));
            page.WaitForAssertion(() => Assert.Contains(page.FindAll("button"), b => b.TextContent.Trim() == "Request approval" && !b.HasAttribute("disabled")), Wait);
            page.FindAll("button").First(b => b.TextContent.Trim() == "Request approval").Click();
        }
    }
}
