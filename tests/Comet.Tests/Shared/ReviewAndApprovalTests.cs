/*
 * Exercises the review panel, its request dialog and the review detail page against the API, and
 * checks the review REST service's answer rules directly. RequestReviewAsync is the shared path.
 * It renders the dialog host and the panel for an investigation, opens the request dialog, picks
 * the reviewer by e-mail in the multi-select, leaves the control so the pick is committed, writes
 * the details and sends. Tests then find the stored review by the investigation id, and the
 * answering tests switch the signed-in user before acting as reviewer or approver.
 */
using System.Text.Json.Nodes;
using Bunit;
using Xunit;
using Comet.Common.Permissions;
using Comet.DialogSystem;
using Comet.Model.Investigation;
using Comet.Model.Models.Review;
using Comet.RestServices.Interfaces;
using Comet.Shared.Components.ReviewAndApproval;
using Comet.Tests.Infrastructure;
using Microsoft.Extensions.DependencyInjection;

namespace Comet.Tests.Shared
{
    /// <summary>
    /// Review and approval of an investigation: a request sent to a reviewer, and the reviewer's
    /// answer on the request's page.
    /// </summary>
    public class ReviewAndApprovalTests : SharedTests
    {
        public ReviewAndApprovalTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task RequestReview_SendsTheRequestToTheChosenReviewer()
        {
            await this.SignInAsync();
            // The user holds only the review right, which is what makes them eligible in the
            // dialog's list.
            var reviewer = await this.CreateUserAsync("Rita", "Reviewer", "rita@comet.local", (PermissionSet)InvestigatePermissions.Review);
            var investigationId = Guid.NewGuid();

            await this.RequestReviewAsync(investigationId);

            // The stored request must carry the details typed in the dialog, be a review rather
            // than an approval, and list the chosen user among its reviewers; the check polls the
            // API until all of this holds.
            await this.WaitForApiAsync("investigationreview", reviews => reviews.Any(r =>
                Text(r, "entityId") == investigationId.ToString() && Text(r, "details") == "Please check the timeline"
                && r["isApproval"]?.GetValue<bool>() == false && r["reviewUserIds"]?.AsArray().Any(u => u.ToString() == reviewer.UserId.ToString()) == true));
        }

        /// <summary>
        /// The review dialog offers only the users whose roles hold the review right, not those holding other rights only
        /// (the seeded Action Tracker user among them).
        /// </summary>
        [Fact]
        public async Task RequestReview_OffersOnlyTheUsersWithTheRight()
        {
            await this.SignInAsync();
            await this.CreateUserAsync("Rita", "Reviewer", "rita@comet.local", (PermissionSet)InvestigatePermissions.Review);
            await this.CreateUserAsync("Tom", "Tracker", "tom@comet.local", (PermissionSet)ActionTrackerPermissions.All);
            var dialogs = this.Render<ModalDialogHost>();
            var panel = this.RenderPanel(Guid.NewGuid());

            await ClickAsync(panel, "Request Review");
            // Either selector may match the multi-select input; clicking it opens the list of
            // offered users.
            await ActAsync(dialogs, ".e-multiselect .e-input, .e-input[tabindex]", _ => true, i => i.Click());

            dialogs.WaitForAssertion(() => Assert.Contains(dialogs.FindAll("li.e-list-item"), li => li.TextContent.Contains("rita@comet.local")), Wait);
            // This runs only after the eligible user has appeared, so the list is loaded when the
            // absences are checked; the second address belongs to the seeded user with tracker
            // rights.
            Assert.DoesNotContain(dialogs.FindAll("li.e-list-item"), li => li.TextContent.Contains("tom@comet.local") || li.TextContent.Contains("actions@comet.local"));
        }

        /// <summary>
        /// A request sent through the panel opens on its own page with its sender and reviewer, as the server keeps them.
        /// </summary>
        [Fact]
        public async Task SentRequest_OpensOnItsDetailPage()
        {
            await this.SignInAsync();
            await this.CreateUserAsync("Rita", "Reviewer", "rita@comet.local", (PermissionSet)InvestigatePermissions.Review);
            var investigationId = Guid.NewGuid();
            await this.RequestReviewAsync(investigationId);
            await this.WaitForApiAsync("investigationreview", reviews => reviews.Any(r => Text(r, "entityId") == investigationId.ToString()));
            // The review id assigned by the server is needed to open the detail page.
            var review = (await this.ListAsync("investigationreview")).First(r => Text(r, "entityId") == investigationId.ToString());

            var page = this.Render<ReviewAndApprovalDetail<InvestigationModel>>(p => p
                .Add(r => r.EntityId, investigationId)
                .Add(r => r.ReviewId, Guid.Parse(Text(review, "reviewId"))));

            page.WaitForAssertion(() => Assert.Contains("Rita Reviewer", page.Markup), Wait);
            // The signed-in sender shows alongside the reviewer.
            Assert.Contains("Admin User", page.Markup);
        }

        /// <summary>
        /// The server's rule for answers: a review confirmed stays open; an approval of two users closes once both approved
        /// it, and only the last of them still to answer is told that the answer finishes it.
        /// </summary>
        [Fact]
        public async Task AnApproval_ClosesOnceEachApproverApproved_AConfirmedReviewStaysOpen()
        {
            await this.SignInAsync();
            // Both users hold the review and approval rights, so either may answer either request.
            var rights = (PermissionSet)(InvestigatePermissions.Review | InvestigatePermissions.Approve);
            var ann = await this.CreateUserAsync("Ann", "Lee", "ann.lee@comet.local", rights);
            var bob = await this.CreateUserAsync("Bob", "Ray", "bob.ray@comet.local", rights);
            var reviews = this.Services.GetRequiredService<IReviewRestService<InvestigationModel>>();
            // Builds a request for a fresh entity, due in three days and listing the given users;
            // isApproval chooses between a review and an approval.
            UpdateReviewModel Request(bool isApproval, params Guid[] users) => new()
            {
                EntityId = Guid.NewGuid(), ReviewUserIds = users.ToList(), DueDate = DateTimeOffset.UtcNow.AddDays(3), Details = "Please check", IsApproval = isApproval,
            };
            var review = await reviews.RequestReview(Request(false, ann.UserId));
            var approval = await reviews.RequestReview(Request(true, ann.UserId, bob.UserId));

            await this.SignInAsAsync(ann);
            await reviews.UpdateReview(new CreateReviewCommentModel { ReviewId = review.ReviewId, Comment = "Confirmed", Status = "APP" });
            // No one has answered the approval yet, so two approvers are still outstanding and the
            // first is not told that an answer would finish it.
            Assert.False(await reviews.ReviewFinished(approval.ReviewId));
            await reviews.UpdateApproval(new CreateReviewCommentModel { ReviewId = approval.ReviewId, Comment = "Approved", Status = "APP" });
            // Confirming the review does not close it, and one approval out of two leaves the
            // approval open.
            Assert.False((await reviews.GetReview(review.ReviewId)).Closed);
            Assert.False((await reviews.GetReview(approval.ReviewId)).Closed);

            await this.SignInAsAsync(bob);
            // With the first approval in, the second approver is the last one outstanding, so
            // their answer finishes it.
            Assert.True(await reviews.ReviewFinished(approval.ReviewId));
            await reviews.UpdateApproval(new CreateReviewCommentModel { ReviewId = approval.ReviewId, Comment = "Approved", Status = "APP" });
            var closed = await reviews.GetReview(approval.ReviewId);
            Assert.True(closed.Closed);
            // Closing also stamps a completion time.
            Assert.NotNull(closed.CompletedAt);
        }

        private async Task RequestReviewAsync(Guid investigationId, string reviewer = "rita@comet.local")
        {
            var dialogs = this.Render<ModalDialogHost>();
            var panel = this.RenderPanel(investigationId);

            await ClickAsync(panel, "Request Review");
            await ActAsync(dialogs, ".e-multiselect .e-input, .e-input[tabindex]", _ => true, i => i.Click());
            await ActAsync(dialogs, "li.e-list-item", li => li.TextContent.Contains(reviewer), li => li.Click());
            // Focus has to leave the multi-select before the picked user is handed to the dialog,
            // so this step follows the click.
            await ActAsync(dialogs, ".e-multiselect", _ => true, m => m.FocusOut());
            await ActAsync(dialogs, "textarea", _ => true, t => t.Change("Please check the timeline"));
            await ClickAsync(dialogs, "Send");
        }

        /// <summary>
        /// The panel is rendered in edit mode with both review and approval required, and with the
        /// permission sets that decide who may be asked to review or approve.
        /// </summary>
        private IRenderedComponent<ReviewAndApproval<InvestigationModel>> RenderPanel(Guid investigationId) =>
            this.Render<ReviewAndApproval<InvestigationModel>>(p => p
                .Add(r => r.EntityId, investigationId)
                .Add(r => r.ReviewRequired, true)
                .Add(r => r.ApprovalRequired, true)
                .Add(r => r.IsEdit, true)
                .Add(r => r.ReviewPermission, (PermissionSet)InvestigatePermissions.Review)
                .Add(r => r.ApprovalPermission, (PermissionSet)InvestigatePermissions.Approve));

        /// <summary>
        /// The reviewer asked, signed in, answers the request sent through the panel with a comment: approve or request changes.
        /// </summary>
        [Theory]
        [InlineData("Confirm review", "APP")]
        [InlineData("Request changes", "REJ")]
        public async Task Reviewer_ApprovesOrRejectsTheRequest(string button, string status)
        {
            await this.SignInAsync();
            // The e-mail includes the status, so each theory case creates a distinct user.
            var reviewer = await this.CreateUserAsync("Rex", "Reviewer", $"rex.{status}@comet.local", (PermissionSet)InvestigatePermissions.Review);
            var investigationId = Guid.NewGuid();
            await this.RequestReviewAsync(investigationId, reviewer.EmailAddress);
            await this.WaitForApiAsync("investigationreview", reviews => reviews.Any(r => Text(r, "entityId") == investigationId.ToString()));
            var reviewId = Text((await this.ListAsync("investigationreview")).First(r => Text(r, "entityId") == investigationId.ToString()), "reviewId");
            // The requester's components are disposed before the user is switched, so only the
            // reviewer's page remains rendered.
            await this.DisposeComponentsAsync();

            await this.SignInAsAsync(reviewer);
            var page = this.Render<ReviewAndApprovalDetail<InvestigationModel>>(p => p
                .Add(r => r.EntityId, investigationId)
                .Add(r => r.ReviewId, Guid.Parse(reviewId))
                .Add(r => r.CanReview, true)
                .Add(r => r.IsEdit, true)
                .Add(r => r.ReviewPermission, (PermissionSet)InvestigatePermissions.Review)
                .Add(r => r.ApprovalPermission, (PermissionSet)InvestigatePermissions.Approve));

            // The selector skips read-only text areas, so the answer goes into the editable one.
            await ActAsync(page, "textarea:not([readonly])", _ => true, t => t.Input("Timeline checked"));
            await ClickAsync(page, button);

            // The answer is stored as a comment on the review, carrying the status of the button
            // pressed, paired as in the theory data.
            await this.WaitForApiAsync("investigationreview", reviews => reviews.Any(r =>
                Text(r, "reviewId") == reviewId
                && r["comments"]?.AsArray().Any(c => Text((JsonObject)c, "status") == status && Text((JsonObject)c, "comment") == "Timeline checked") == true));
        }
    }
}
