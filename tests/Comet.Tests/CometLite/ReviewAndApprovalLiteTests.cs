using System.Text.Json.Nodes;
using Bunit;
using Comet.Common.Permissions;
using Comet.Application.Assured.AssuredLite;
using Comet.Application.Assured.AssuredLite.AssuredLiteReviewAndApproval;
using Comet.Application.CometLite;
using Comet.Application.CometLite.CometLiteReviewAndApproval;
using Comet.Application.CometLite.Models;
using Comet.Application.CometLite.Services.Interfaces;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.Investigation;
using Comet.Model.InvestigationRootCause;
using Comet.Model.InvestigationUser;
using Comet.Services.Interface;
using Comet.UiServices.Interface;
using Comet.Tests.Infrastructure;
using Xunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using AssuredLiteReviewAndAction = Comet.Application.Assured.AssuredLite.ReviewAndAction.ReviewAndAction;

namespace Comet.Tests.CometLite
{
    /// <summary>
    /// /review-and-approval-lite (not gated) with the approval workflow switched on: the review pages
    /// open on an investigation saved through its screens; approval is asked for only once the
    /// investigation meets the COMET Lite requirements, and then goes to the approver chosen, who
    /// answers it.
    /// </summary>
    public class ReviewAndApprovalLiteTests : CometLitePageTests
    {
        public ReviewAndApprovalLiteTests(ApiServer api) : base(api)
        {
        }

        /// <summary>
        /// The team, a note and a root cause saved through the program's services, as the screens save them, are read
        /// with the investigation: the review pages of COMET Lite and Assured lite, each in its layout, show the team in
        /// the toolbar, and the review and approval pages ask for the root cause's action by its code.
        /// </summary>
        [Theory]
        [InlineData(typeof(CometLiteLayout), typeof(CometLiteReviewAndApproval), "C1")]
        [InlineData(typeof(AssuredLiteLayout), typeof(AssuredLiteReviewAndApproval), "C1")]
        [InlineData(typeof(AssuredLiteLayout), typeof(AssuredLiteReviewAndAction), "Back to Discover and Analyse")]
        public async Task AnInvestigationSavedThroughItsScreens_OpensOnTheReviewPages(Type layout, Type page, string shown)
        {
            await this.SignInAsync();
            this.Api.Store.Save("systemsetting", new JsonObject { ["InvestigationApproval"] = "True" }, Guid.NewGuid());
            var (investigationId, eventId, cometFactorId) = await this.CreateLiteInvestigationAsync("Dropped load");
            await this.Services.GetRequiredService<IInvestigationToolbarUiService>().OverwriteInvestigationMembersAsync(
                new List<InvestigationUserModel> { new() { InvestigationId = investigationId, UserId = Guid.Parse(Text(this.Api.Store.All("user").First(), "userId")) } }, investigationId);
            await this.Services.GetRequiredService<ICometLiteNotepadUiService>().AddCometLiteNote(new CometLiteNoteEditModel
            {
                InvestigationEventId = eventId, NotepadRootMapId = this.LibraryId("notepadrootmap", "C1"), Evidence = "Sling worn",
            });
            await this.Services.GetRequiredService<IRootCauseUiService>().CreateRootCauseAsync(new InvestigationRootCauseCreateModel { InvestigationCometFactorId = cometFactorId, RootMapId = this.LibraryId("rootmap", "C1") });

            // Each in its own layout (toolbar and stepper), as the running program shows it.
            var rendered = this.Render(b =>
            {
                b.OpenComponent(0, layout);
                b.AddComponentParameter(1, nameof(LayoutComponentBase.Body), (RenderFragment)(c =>
                {
                    c.OpenComponent(0, page);
                    c.AddComponentParameter(1, "InvestigationId", investigationId);
                    c.CloseComponent();
                }));
                b.CloseComponent();
            });

            rendered.WaitForAssertion(() => Assert.Contains(shown, rendered.Markup), Wait);
            Assert.Contains("1 Investigators", rendered.Markup);
        }

        /// <summary>
        /// A COMET Lite investigation made as the investigation dialog makes one opens on its review page (the server gives
        /// it its one event, which is its comet factor).
        /// </summary>
        [Fact]
        public async Task AnInvestigationMadeThroughTheDialog_OpensOnItsReviewPage()
        {
            await this.SignInAsync();
            this.Api.Store.Save("systemsetting", new JsonObject { ["InvestigationApproval"] = "True" }, Guid.NewGuid());
            var investigation = await this.Services.GetRequiredService<IInvestigationUiService>().CreateInvestigationAsync(new InvestigationUpdateModel
            {
                Name = "Dropped load", Format = "C60", SIDType = "GRD", Type = "SAF", IncidentDate = DateTime.Now, InvestigationDate = DateTime.Now, TargetDate = DateTime.Now,
            });

            var page = this.RenderPage<CometLiteReviewAndApproval>(p => p.Add(c => c.InvestigationId, investigation.InvestigationId));

            page.WaitForAssertion(() => Assert.Contains(page.FindAll("button"), b => b.TextContent.Trim() == "Request Approval"), Wait);
        }

        /// <summary>
        /// The page shows the investigation of its address, also when another investigation was open before.
        /// </summary>
        [Fact]
        public async Task ThePage_ShowsItsOwnInvestigation_AfterAnotherWasOpen()
        {
            await this.SignInAsync();
            this.Api.Store.Save("systemsetting", new JsonObject { ["InvestigationApproval"] = "True" }, Guid.NewGuid());
            var (openedId, _, _) = await this.CreateLiteInvestigationAsync("Hot work fire");
            var (investigationId, _, _) = await this.CreateLiteInvestigationAsync("Dropped load");
            foreach (var (entityId, details) in new[] { (openedId, "Check the permits"), (investigationId, "Check the slings") })
            {
                this.Api.Store.Save("investigationreview", new JsonObject
                {
                    ["entityId"] = entityId.ToString(), ["isApproval"] = false, ["closed"] = false, ["details"] = details, ["dueDate"] = DateTimeOffset.UtcNow.AddDays(3).ToString("o"),
                    ["createdAt"] = DateTimeOffset.UtcNow.ToString("o"), ["reviewUserIds"] = new JsonArray(), ["reviewUsers"] = new JsonArray(), ["comments"] = new JsonArray(),
                    ["createdByUser"] = new JsonObject { ["firstname"] = "Ann", ["lastname"] = "Lee" },
                }, Guid.NewGuid());
            }

            await this.Services.GetRequiredService<IInvestigationStateUiService>().InitAsync(openedId);
            var page = this.RenderPage<CometLiteReviewAndApproval>(p => p.Add(c => c.InvestigationId, investigationId));

            page.WaitForAssertion(() => Assert.Contains("Check the slings", page.Markup), Wait);
            Assert.DoesNotContain("Check the permits", page.Markup);
        }

        [Fact]
        public async Task RequestingApproval_WithTheNotepadEmpty_ListsWhatIsMissingAndSendsNothing()
        {
            await this.SignInAsync();
            this.Api.Store.Save("systemsetting", new JsonObject { ["InvestigationApproval"] = "True" }, Guid.NewGuid());
            var (investigationId, _, _) = await this.CreateLiteInvestigationAsync("Hot work fire");

            this.RequestApproval(investigationId);

            this.WaitForDialogText("Note pad category warning");
            Assert.DoesNotContain(this.Api.Store.All("investigationreview"), r => Text(r, "entityId") == investigationId.ToString());
        }

        [Fact]
        public async Task RequestingApproval_OfAFinishedInvestigation_SendsItToTheChosenApprover()
        {
            await this.SignInAsync();
            this.Api.Store.Save("systemsetting", new JsonObject { ["InvestigationApproval"] = "True" }, Guid.NewGuid());
            var approverId = (await this.CreateUserAsync("Ann", "Lee", "ann.lee@comet.local", (PermissionSet)InvestigatePermissions.Approve)).UserId;
            var investigationId = await this.CreateFinishedLiteInvestigationAsync("Forklift collision");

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
            var investigationId = await this.CreateFinishedLiteInvestigationAsync("Ladder fall");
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
            page.WaitForAssertion(() => Assert.Contains(page.FindAll("button"), b => b.TextContent.Trim() == "Request Approval" && !b.HasAttribute("disabled")), Wait);
            page.FindAll("button").First(b => b.TextContent.Trim() == "Request Approval").Click();
        }
    }
}
