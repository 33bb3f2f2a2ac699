using System.Text.Json;
using System.Text.Json.Nodes;
using Bunit;
using Comet.Application.Investigation.Actions;
using Comet.Application.Investigation.InvestigationReviewAndApproval;
using Comet.Application.Investigation.RootCauseAnalysis;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common.Permissions;
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationUser;
using Comet.Model.Models.AutoSaveTextField;
using Comet.Model.User;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Tests.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Comet.Tests.Investigation
{
    /// <summary>
    /// /review-and-approval (not gated) with the approval workflow switched on: approval is asked
    /// for only once the investigation meets its requirements, and the user asked answers it with a
    /// comment.
    /// </summary>
    public class ReviewAndApprovalTests : InvestigationPageTests
    {
        private static readonly Guid AdminId = Guid.Parse("5f0c3a52-8d1e-4b7a-9c61-2e4f8a9b0d13");

        public ReviewAndApprovalTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task RequestingApproval_OfAnUnfinishedInvestigation_ListsWhatIsMissingAndSendsNothing()
        {
            await this.SignInAsync();
            await this.SwitchOnAsync(review: false);
            var (investigationId, _) = await this.CreateInvestigationAsync("Hot work fire");

            var page = this.RenderPage<InvestigationReviewAndApproval>(investigationId);
            page.WaitForAssertion(() => Assert.Contains(page.FindAll("button"), b => b.TextContent.Trim() == "Request Approval" && !b.HasAttribute("disabled")), Wait);
            page.FindAll("button").First(b => b.TextContent.Trim() == "Request Approval").Click();

            this.WaitForHostText("Snagging list approval text");
            Assert.DoesNotContain(this.Api.Store.All("investigationreview"), r => Text(r, "entityId") == investigationId.ToString());
        }

        /// <summary>
        /// With review and approval switched on, a user made on the Users page is asked for review of a COMET investigation
        /// whose checklist is met and confirms it, then is asked for approval and approves it ("Approve and close", the last
        /// approver): the confirmed review stays open, the approval closes and the investigation reads closed.
        /// </summary>
        [Fact]
        public async Task ReviewConfirmed_ThenApprovalGiven_ByTheUserAsked_ClosesTheInvestigation()
        {
            await this.SignInAsync();
            await this.SwitchOnAsync(review: true);
            var rita = await this.CreateUserAsync("Rita", "Reviewer", $"rita.{Guid.NewGuid():N}@comet.local", (PermissionSet)(InvestigatePermissions.Review | InvestigatePermissions.Approve));
            var investigationId = await this.CreateFinishedInvestigationAsync("Forklift collision");

            var reviewId = await this.RequestAsync(investigationId, "Request Review", "Reviewers*", rita);
            await this.AnswerAsync(investigationId, reviewId, rita, "Confirm review");
            await this.SignInAsync();
            var approvalId = await this.RequestAsync(investigationId, "Request Approval", "Approvers*", rita);
            await this.AnswerAsync(investigationId, approvalId, rita, "Approve and close");

            await this.WaitForStoreAsync("investigationreview", all => all.Any(r => Text(r, "reviewId") == approvalId.ToString() && Text(r, "closed") == "true"));
            Assert.Equal("false", Text(this.Api.Store.Get("investigationreview", reviewId), "closed"));
            Assert.Equal("CLS", (await this.Services.GetRequiredService<IInvestigationUiService>().GetByIdAsync(investigationId)).Status);
        }

        [Fact]
        public async Task Approver_RequestingChanges_LeavesTheApprovalAndTheInvestigationOpen()
        {
            await this.SignInAsync();
            await this.SwitchOnAsync(review: false);
            var ann = await this.CreateUserAsync("Ann", "Lee", $"ann.{Guid.NewGuid():N}@comet.local", (PermissionSet)InvestigatePermissions.Approve);
            var investigationId = await this.CreateFinishedInvestigationAsync("Ladder fall");
            var approvalId = await this.RequestAsync(investigationId, "Request Approval", "Approvers*", ann);

            await this.AnswerAsync(investigationId, approvalId, ann, "Request changes");

            await this.WaitForStoreAsync("investigationreview", all => all.Any(r => Text(r, "reviewId") == approvalId.ToString()
                && r["comments"] is JsonArray comments && comments.OfType<JsonObject>().Any(c => Text(c, "status") == "REJ")));
            Assert.Equal("false", Text(this.Api.Store.Get("investigationreview", approvalId), "closed"));
            Assert.Equal("ACT", (await this.Services.GetRequiredService<IInvestigationUiService>().GetByIdAsync(investigationId)).Status);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task OnlyTheApproverAskedFor_IsOfferedApproval(bool signedInUserAsked)
        {
            await this.SignInAsync();
            await this.SwitchOnAsync(review: false);
            var ann = await this.CreateUserAsync("Ann", "Lee", $"ann.{Guid.NewGuid():N}@comet.local", (PermissionSet)InvestigatePermissions.Approve);
            var investigationId = await this.CreateFinishedInvestigationAsync("Scaffold fall");
            var approvalId = await this.RequestAsync(investigationId, "Request Approval", "Approvers*", ann);
            if (signedInUserAsked)
            {
                await this.SignInAsAsync(ann);
            }

            var page = this.RenderDetail(investigationId, approvalId);

            page.WaitForAssertion(() => Assert.Contains("Please check.", page.Markup), Wait);
            Assert.Equal(signedInUserAsked, page.FindAll("button").Any(b => b.TextContent.Trim() == "Approve and close"));
        }

        /// <summary>The approval (and review) workflow switched on, as the Settings page saves it.</summary>
        private Task SwitchOnAsync(bool review) => this.Services.GetRequiredService<IPdfSettingsUiService>().UpdateValues(
            new Dictionary<string, string> { ["InvestigationApproval"] = "True", ["InvestigationReview"] = review.ToString() });

        /// <summary>
        /// The request sent from the investigation's review-and-approval page to the user, signed in as its lead; its id.
        /// </summary>
        private async Task<Guid> RequestAsync(Guid investigationId, string button, string users, UserModel user)
        {
            var page = this.RenderPage<InvestigationReviewAndApproval>(investigationId);
            page.WaitForAssertion(() => Assert.Contains(page.FindAll("button"), b => b.TextContent.Trim() == button && !b.HasAttribute("disabled")), Wait);
            var before = this.Api.Store.All("investigationreview").Select(r => Text(r, "reviewId")).ToList();
            await page.InvokeAsync(() => page.FindAll("button").First(b => b.TextContent.Trim() == button).Click());
            Pick(this.Host, users, $"{user.Firstname} {user.Lastname} ({user.EmailAddress})");
            this.Host.Find("textarea[placeholder='Details*']").Change("Please check.");
            this.ClickInHost("Send");
            await this.WaitForStoreAsync("investigationreview", all => all.Any(r => !before.Contains(Text(r, "reviewId"))));
            await this.DisposeComponentsAsync();
            return Guid.Parse(Text(this.Api.Store.All("investigationreview").Single(r => !before.Contains(Text(r, "reviewId"))), "reviewId"));
        }

        /// <summary>The user, signed in, answers the request on its page with a comment and the button.</summary>
        private async Task AnswerAsync(Guid investigationId, Guid reviewId, UserModel user, string button)
        {
            await this.SignInAsAsync(user);
            var page = this.RenderDetail(investigationId, reviewId);
            page.WaitForAssertion(() => Assert.Contains(page.FindAll("button"), b => b.TextContent.Trim() == button), Wait);
            page.Find("textarea").Input("Checked.");
            ClickInPage(page, button);
            await this.WaitForStoreAsync("investigationreview", all => all.Any(r => Text(r, "reviewId") == reviewId.ToString() && r["comments"]?.AsArray().Count > 0));
            await this.DisposeComponentsAsync();
        }

        private IRenderedComponent<InvestigationReviewAndApprovalDetail> RenderDetail(Guid investigationId, Guid reviewId)
        {
            this.RenderHost();
            return this.Render<InvestigationReviewAndApprovalDetail>(p => { p.TryAdd("InvestigationId", investigationId); p.TryAdd("ReviewId", reviewId); });
        }

        /// <summary>
        /// A COMET investigation whose checklist is met, made through its screens: made on the dashboard's dialog with a tile
        /// assessed a comet factor, a tile marked the incident, a root cause picked from the library on the root-cause analysis
        /// page and given an action on the actions page, the team's member added, and the summary's fields saved.
        /// </summary>
        private async Task<Guid> CreateFinishedInvestigationAsync(string name)
        {
            var (investigationId, cometFactorId) = await this.CreateInvestigationAsync(name);
            var events = this.Services.GetRequiredService<IInvestigationEventRestService>();
            var incident = await events.PostAsync(new InvestigationEventCreateModel { InvestigationId = investigationId, Description = "Collision" });
            incident.IsIncident = true;
            await events.PutAsync(incident.InvestigationEventId, incident);
            await this.Services.GetRequiredService<IInvestigationUserRestService>().PostAsync(new InvestigationUserCreateModel { InvestigationId = investigationId, UserId = AdminId });

            var rootCauses = this.RenderPage<RootCauseAnalysis>(investigationId);
            rootCauses.WaitForAssertion(() => Assert.Contains("Communication Verbal", rootCauses.Markup), Wait);
            ClickInPage(rootCauses, "Yes");
            rootCauses.WaitForAssertion(() => rootCauses.Find(".question-and-buttons button:last-child").Click(), Wait);
            rootCauses.WaitForAssertion(() => rootCauses.Find(".rootmap-row input[type='checkbox']:not([disabled])").Change(true), Wait);
            await this.WaitForStoreAsync("investigationrootcause", all => all.Any(r => Text(r, "investigationCometFactorId") == cometFactorId.ToString()));
            await this.DisposeComponentsAsync();

            var actions = this.RenderPage<Actions>(investigationId);
            actions.WaitForAssertion(() => actions.Find(".actions-card .root-cause-row button").Click(), Wait);
            this.Host.WaitForAssertion(() => this.Host.Find(".e-combobox input").Change("Brief the lift plan"), Wait);
            this.ClickInHost("Add action");
            actions.WaitForAssertion(() => Assert.Contains("1 Preventive", actions.Find(".actions-card").TextContent), Wait);
            this.ClickInHost("Close");
            await this.DisposeComponentsAsync();

            foreach (var (field, value) in new (string, object)[] { ("BackgroundInfo", "Night shift."), ("Summary", "A forklift hit a racking leg."), ("CompletionDate", (DateTime?)DateTime.Today) })
            {
                await this.Services.GetRequiredService<IInvestigationUiService>().UpdateInvestigationByFieldAsync(investigationId, new AutoSaveFieldModel { FieldName = field, FieldValue = JsonSerializer.Serialize(value) });
            }

            // The summary page sets its fields on the investigation it holds open as it saves them; saved here through its
            // service, the open investigation is read again.
            await this.Services.GetRequiredService<IInvestigationStateUiService>().RefreshInvestigationAsync();
            return investigationId;
        }
    }
}
