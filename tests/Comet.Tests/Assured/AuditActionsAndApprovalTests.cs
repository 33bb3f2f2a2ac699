using Bunit;
using Comet.Common.Permissions;
using Comet.Application.Assured.AuditActionTracker;
using Comet.Application.Assured.AuditActions;
using Comet.Application.Assured.ReviewAndApproval;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Tests.Infrastructure;
using Microsoft.Extensions.DependencyInjection;

namespace Comet.Tests.Assured
{
    /// <summary>
    /// The steps after review (behind the licence check, rendered directly): remedial actions added
    /// to a finding and tracked for the audit, approval asked for and given.
    /// </summary>
    public class AuditActionsAndApprovalTests : AuditPageTests
    {
        public AuditActionsAndApprovalTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task AuditActions_AddingARemedialAction_ListsItInTheAuditTracker()
        {
            await this.SeedAuditAsync("Lifeboat audit", completed: true);
            await this.CreateAsync("assuredaction", new { name = "Other audit action", auditId = Guid.NewGuid(), status = "OPE" });
            this.RenderPage<AuditActions>(p => p.Add(c => c.AuditId, this.AuditId));
            var modals = this.Services.GetRequiredService<IAssuredModalUiService>();

            _ = this.Dialogs.InvokeAsync(() => modals.ShowRemedialActionModal(this.FindingId));
            this.DialogInput("Action*").Change("Replace the davit wire");
            this.ClickInDialog("Save");
            await this.WaitForStoreAsync("actionentity", actions => actions.Any(a =>
                Text(a, "name") == "Replace the davit wire" && Text(a, "auditSectionQuestionFindingName") == "Loose rail"));

            var tracker = this.RenderPage<AuditActionTracker>(p => p.Add(c => c.AuditId, this.AuditId));
            tracker.WaitForAssertion(() => Assert.Contains("Replace the davit wire", tracker.Markup), Wait);
            Assert.DoesNotContain("Other audit action", tracker.Markup);
        }

        [Fact]
        public async Task ReviewAndApproval_RequestingApproval_SendsTheRequest()
        {
            await this.SeedAuditAsync("Pump room audit", completed: true, approvalRequired: true);
            await this.CreateUserAsync("Ann", "Lee", "ann.lee@comet.local", (PermissionSet)AssuredPermissions.AssuredApprove);
            var page = this.RenderPage<AuditReviewAndApproval>(p => p.Add(c => c.AuditId, this.AuditId));

            page.WaitForAssertion(() => Assert.Contains(page.FindAll("button"), b => b.TextContent.Trim() == "Request Approval" && !b.HasAttribute("disabled")), Wait);
            ClickInPage(page, "Request Approval");
            Pick(this.Dialogs, "Approvers*", "Ann Lee (ann.lee@comet.local)");
            this.Dialogs.Find("textarea[placeholder='Details*']").Change("Please approve the pump room audit");
            this.ClickInDialog("Send");

            await this.WaitForStoreAsync("auditreview", reviews => reviews.Any(r =>
                Text(r, "entityId") == this.AuditId.ToString() && Text(r, "details") == "Please approve the pump room audit"));
        }

        [Fact]
        public async Task ReviewAndApprovalDetail_Approving_AnswersTheRequest()
        {
            await this.SeedAuditAsync("Boiler audit", completed: true, approvalRequired: true);
            var adminId = Text(this.Api.Store.All("user").First(u => Text(u, "emailAddress") == AdminEmail), "userId");
            var review = Id(await this.CreateAsync("auditreview", new
            {
                entityId = this.AuditId, isApproval = true, details = "Approve the boiler audit", reviewUserIds = new[] { adminId },
                dueDate = DateTimeOffset.Now.AddDays(3), createdAt = DateTimeOffset.Now, createdByUser = new { fullname = "Audit Lead" },
                reviewUsers = Array.Empty<object>(), comments = Array.Empty<object>(),
            }), "reviewId");
            var page = this.RenderPage<AuditReviewAndApprovalDetail>(p => p.Add(c => c.AuditId, this.AuditId).Add(c => c.AuditReviewId, review));

            page.WaitForAssertion(() => page.Find("textarea:not([readonly])").Input("Checked and in order"), Wait);
            ClickInPage(page, "Approve");

            await this.WaitForStoreAsync("auditreview", reviews => reviews.Any(r =>
                Text(r, "reviewId") == review.ToString() && r["comments"]?.ToJsonString().Contains("Checked and in order") == true));
        }
    }
}
