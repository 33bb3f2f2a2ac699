using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Text.Json.Nodes;
using Bunit;
using Comet.Application.Assured.AssuredLite;
using Comet.Application.Assured.AssuredLite.ActionTracker;
using Comet.Application.Assured.AssuredLite.AssuredLiteReviewAndApproval;
using Comet.Application.Assured.AssuredLite.DiscoverAndAnalyse;
using Comet.Application.Assured.AssuredLite.ReviewAndAction;
using Comet.Application.Assured.AuditFindings;
using Comet.Application.CometLite.Models;
using Comet.Application.CometLite.Services.Interfaces;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Application.Investigation.SidGrid;
using Comet.Common.Enums;
using Comet.Common.Permissions;
using Comet.Model.AuditFindingType;
using Comet.Model.InvestigationRootCause;
using Comet.Model.InvestigationUser;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Tests.Infrastructure;
using Comet.UiServices.Interface;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.DependencyInjection;
using SummaryLite = Comet.Resources.InvestigateModule.Investigation.SummaryLite.SummaryLite;

namespace Comet.Tests.Assured
{
    /// <summary>
    /// Assured lite (not gated): the lite investigation of an audit's findings, step by step.
    /// </summary>
    public class AssuredLitePagesTests : AuditPageTests
    {
        public AssuredLitePagesTests(ApiServer api) : base(api)
        {
        }

        /// <summary>
        /// Findings sent for analysis from the audit (as its page sends them) make an investigation that opens on
        /// Discover and Analyse with the finding and its question.
        /// </summary>
        [Fact]
        public async Task FindingsSentForAnalysis_OpenOnDiscoverAndAnalyse()
        {
            await this.SeedAuditAsync("Deck audit", completed: true);
            var investigation = await this.Services.GetRequiredService<IInvestigationRestService>().FromFindingPostAsync(this.AuditId, new List<Guid> { this.FindingId });

            var page = this.RenderPage<DiscoverAndAnalyse>(p => p.Add(c => c.InvestigationId, investigation.InvestigationId));

            page.WaitForAssertion(() => Assert.Contains("Are the guard rails fitted?", page.Markup), Wait);
            Assert.Contains("Rails of the main deck", page.Markup);
        }

        /// <summary>
        /// The Audit Finding Details tab of a scored, typed finding sent for analysis shows each of its texts: its audit's reference
        /// number and lead auditor, its type and score, its question, the question's sample and commentary, and the issue it found.
        /// </summary>
        [Fact]
        public async Task FindingsSentForAnalysis_TheirDetailsTabShowsEachText()
        {
            await this.SignInAsync();
            await this.Service<IAuditFindingTypeRestService>().PostAsync(new AuditFindingTypeUpdateModel { Name = "Non-conformance" });
            await this.CreateTemplateAsync("Gangway template", false, new[] { "Major" }, ("Main deck", "Guard rails", "Are the guard rails fitted?"));
            var auditId = await this.CreateAuditAsync("Gangway audit", "Gangway template", reference: "AUD-042");
            var questionId = Id(this.QuestionsOf(auditId).Single(), "auditSectionQuestionId");
            var findings = this.RenderPage<AuditFindings>(p => p.Add(c => c.AuditId, auditId));
            this.AnswerQuestion(findings, questionId, "Rails of the main deck", "One rail is loose");
            await this.WaitForStoreAsync("auditsectionquestion", q => q.Any(r => Text(r, "evidence") == "One rail is loose" && Text(r, "auditSectionQuestionId") == questionId.ToString()));
            await this.AddFindingAsync(findings, questionId, "Loose rail", "Rail by the gangway is loose", score: "Major", type: "Non-conformance");
            var findingId = Id(this.Api.Store.All("auditsectionquestionfinding").Single(f => Text(f, "auditSectionQuestionId") == questionId.ToString()), "auditSectionQuestionFindingId");
            var investigation = await this.Service<IInvestigationRestService>().FromFindingPostAsync(auditId, new List<Guid> { findingId });

            var page = this.RenderPage<DiscoverAndAnalyse>(p => p.Add(c => c.InvestigationId, investigation.InvestigationId));

            string Detail(string label) => page.FindAll(".root-map-card b").Single(b => b.TextContent == label).NextElementSibling.TextContent;
            page.WaitForAssertion(() => Assert.Equal("Rail by the gangway is loose", Detail("Issue Identified")), Wait);
            Assert.Equal(new[] { "AUD-042", "Admin User", "Non-conformance", "Major", "Are the guard rails fitted?", "Rails of the main deck", "One rail is loose" },
                new[] { "Audit Reference Number", "Lead Auditor", "Finding Type", "Finding Score", "Question", "Audit Sample", "Auditors Commentary" }.Select(Detail));
        }

        /// <summary>
        /// The notepad of findings sent for analysis lists the notepad library the stand-in holds from its start, tab by tab.
        /// </summary>
        [Fact]
        public async Task FindingsSentForAnalysis_TheirNotepadListsTheLibrary()
        {
            await this.SeedAuditAsync("Deck audit", completed: true);
            var investigation = await this.Services.GetRequiredService<IInvestigationRestService>().FromFindingPostAsync(this.AuditId, new List<Guid> { this.FindingId });

            var page = this.RenderPage<DiscoverAndAnalyse>(p => p.Add(c => c.InvestigationId, investigation.InvestigationId));

            page.WaitForAssertion(() => Assert.Equal(new[] { "Communication Written", "Communication Verbal" }, page.FindAll("h6.sub-category").Select(h => h.TextContent)), Wait);
            // Found and clicked on the renderer's dispatcher: the page renders again as it loads, and a tab's click handler with it.
            await page.InvokeAsync(() => page.FindAll(".comet-lite-notepad-card .tab-container .tab")[1].Click());
            page.WaitForAssertion(() => Assert.Equal(new[] { "Operating Environment Individual", "Operating Environment Organisational" }, page.FindAll("h6.sub-category").Select(h => h.TextContent)), Wait);
        }

        /// <summary>
        /// A finding noted in its dialog's COMET Notepad ("Negatively" on Communication Written) shows its notes badge once its audit is
        /// read again (its question completed), and once sent for analysis, its note on that entry's Audit Notepad row of Discover and Analyse.
        /// </summary>
        [Fact]
        public async Task ANotedFinding_ShowsItsNotesOnItsCard_AndOnDiscoverAndAnalyse()
        {
            await this.SeedAuditAsync("Bridge audit");
            var audit = this.RenderPage<AuditFindings>(p => p.Add(c => c.AuditId, this.AuditId));
            await this.AddFindingAsync(audit, this.QuestionId, "Wet deck", "Water on the bridge deck", noted: true);
            await this.CompleteQuestionAsync(audit, this.QuestionId);

            audit.WaitForAssertion(() => Assert.Equal(new[] { false, true }, audit.FindAll(".finding-card").Select(c => c.QuerySelector(".notes") is not null)), Wait);
            var noted = Id(this.Api.Store.All("auditsectionquestionfinding").Single(f => Text(f, "name") == "Wet deck"), "auditSectionQuestionFindingId");
            var investigation = await this.Service<IInvestigationRestService>().FromFindingPostAsync(this.AuditId, new List<Guid> { noted });
            await this.DisposeComponentsAsync();
            var page = this.RenderPage<DiscoverAndAnalyse>(p => p.Add(c => c.InvestigationId, investigation.InvestigationId));

            page.WaitForAssertion(() => Assert.Equal(new[] { InfluenceEnum.Influence.Negative.ToString(), "None" }, page.FindAll(".note-influence-text").Select(t => t.TextContent.Trim())), Wait);
        }

        /// <summary>
        /// Discover and Analyse, open on the lite investigation of one of an audit's findings when that of its other finding (its
        /// Communication Written entry noted) is loaded, shows that entry switched on, and its Communication Verbal entry switched on
        /// there notes the other investigation's event.
        /// </summary>
        [Fact]
        public async Task DiscoverAndAnalyse_AnotherInvestigationLoaded_ShowsAndTakesTheNotesOfItsEvent()
        {
            await this.SeedAuditAsync("Davit audit");
            var investigationIds = await this.InvestigationsOfTwoFindingsAsync();

            var eventId = Id((await this.ListAsync($"investigationevent/byinvestigation/{investigationIds[1]}")).Single(), "investigationEventId");
            await this.Service<ICometLiteNotepadUiService>().AddCometLiteNote(new CometLiteNoteEditModel
            {
                InvestigationEventId = eventId, NotepadRootMapId = this.LibraryId("notepadrootmap", "C1"), Evidence = "Step edge worn",
            });
            var page = this.RenderPage<DiscoverAndAnalyse>(p => p.Add(c => c.InvestigationId, investigationIds[0]));
            page.WaitForAssertion(() => Assert.Equal(new[] { false, false }, page.FindAll("input[role='switch']").Select(s => s.HasAttribute("checked"))), Wait);

            await this.Service<IInvestigationStateUiService>().InitAsync(investigationIds[1]);

            page.WaitForAssertion(() => Assert.Equal(new[] { true, false }, page.FindAll("input[role='switch']").Select(s => s.HasAttribute("checked"))), Wait);
            var notes = this.Api.Store.All("cometlitenote").Select(n => Text(n, "cometLiteNoteId")).ToList();
            await page.InvokeAsync(() => page.FindAll("input[role='switch']")[1].Change(true));
            await this.WaitForStoreAsync("cometlitenote", all => all.Any(n => !notes.Contains(Text(n, "cometLiteNoteId"))));
            Assert.Equal(eventId.ToString(), Text(this.Api.Store.All("cometlitenote").Single(n => !notes.Contains(Text(n, "cometLiteNoteId"))), "investigationEventId"));
        }

        [Fact]
        public async Task ReviewAndAction_WithDiscoveryUnfinished_LeadsBackToDiscoverAndAnalyse()
        {
            var investigationId = await this.SeedLiteInvestigationAsync();
            var page = this.RenderPage<ReviewAndAction>(p => p.Add(c => c.InvestigationId, investigationId));

            page.WaitForAssertion(() => Assert.Contains("Please complete Discovery and Analysis", page.Markup), Wait);

            // The page may render again while loading; the click is retried until it has led away.
            page.WaitForAssertion(() =>
            {
                page.FindAll("button").First(b => b.TextContent.Trim() == "Back to Discover and Analyse").Click();
                Assert.EndsWith($"assured-lite-discover-and-analyse/{investigationId}", this.Services.GetRequiredService<NavigationManager>().Uri);
            }, Wait);
        }

        [Fact]
        public async Task ActionTracker_ListsTheActionsOfTheInvestigation()
        {
            var investigationId = await this.SeedLiteInvestigationAsync();
            await this.CreateAsync("investigationaction", new { name = "Fit anti-slip strips", investigationId, status = "OPE" });
            await this.CreateAsync("investigationaction", new { name = "Other investigation action", investigationId = Guid.NewGuid(), status = "OPE" });

            var page = this.RenderPage<ActionTracker>(p => p.Add(c => c.InvestigationId, investigationId));

            page.WaitForAssertion(() => Assert.Contains("Fit anti-slip strips", page.Markup), Wait);
            Assert.DoesNotContain("Other investigation action", page.Markup);
        }

        [Fact]
        public async Task ReviewAndApproval_ListsTheRequests_AndTheDetailShowsOne()
        {
            var investigationId = await this.SeedLiteInvestigationAsync();
            this.Api.Store.Save("systemsetting", new JsonObject { ["InvestigationApproval"] = "True" }, Guid.NewGuid());
            var review = Id(await this.CreateAsync("investigationreview", new
            {
                entityId = investigationId, isApproval = true, details = "Approve the gangway findings", dueDate = DateTimeOffset.Now.AddDays(3), reviewUserIds = new[] { Guid.NewGuid() },
                createdAt = DateTimeOffset.Now, createdByUser = new { fullname = "Audit Lead" }, reviewUsers = Array.Empty<object>(), comments = Array.Empty<object>(),
            }), "reviewId");

            var list = this.RenderPage<AssuredLiteReviewAndApproval>(p => p.Add(c => c.InvestigationId, investigationId));
            list.WaitForAssertion(() => Assert.Contains("Approve the gangway findings", list.Markup), Wait);

            var detail = this.RenderPage<AssuredLiteReviewAndApprovalDetail>(p => p.Add(c => c.InvestigationId, investigationId).Add(c => c.ReviewId, review));
            detail.WaitForAssertion(() => Assert.Contains("Approve the gangway findings", detail.Markup), Wait);
        }

        /// <summary>
        /// The lite investigation of the audit's finding, its discovery done and its team set through the services its screens
        /// save them with, reaches its Summary step from the stepper (the address the step links to opens the summary in the
        /// lite layout); its background, incident findings and completion date saved there, approval is requested, from the
        /// stepper's approval step, of the approver chosen, who gives it.
        /// </summary>
        [Fact]
        public async Task Summary_ReachedFromTheStepper_TakesTheFindingsAndCompletionDate_ThenApprovalIsRequestedAndGiven()
        {
            var investigationId = await this.SeedLiteInvestigationAsync();
            await this.Service<IPdfSettingsUiService>().UpdateValues(new Dictionary<string, string> { ["InvestigationApproval"] = "True" });
            var approver = await this.CreateUserAsync("Ann", "Lee", "ann.lee@comet.local", (PermissionSet)InvestigatePermissions.Approve);
            var investigationEvent = (await this.ListAsync($"investigationevent/byinvestigation/{investigationId}")).Single();
            await this.Service<ICometLiteNotepadUiService>().AddCometLiteNote(new CometLiteNoteEditModel
            {
                InvestigationEventId = Id(investigationEvent, "investigationEventId"), NotepadRootMapId = this.LibraryId("notepadrootmap", "C1"), Evidence = "Rail bolts missing",
            });
            var rootCause = await this.Service<IRootCauseUiService>().CreateRootCauseAsync(new InvestigationRootCauseCreateModel { InvestigationCometFactorId = Id(investigationEvent, "investigationCometFactorId"), RootMapId = this.LibraryId("rootmap", "C1") });
            rootCause.Details = "No inspection routine";
            await this.Service<IRootCauseUiService>().UpdateRootCauseAsync(rootCause);
            await this.Service<IInvestigationActionUiService>().AddAction(investigationId, "Inspect the rails weekly", rootCause.InvestigationRootCauseId);
            await this.Service<IInvestigationToolbarUiService>().OverwriteInvestigationMembersAsync(new List<InvestigationUserModel> { new() { InvestigationId = investigationId, UserId = approver.UserId } }, investigationId);

            // The lite layout around the pages the router finds for its address, as the running program shows them.
            this.JSInterop.Setup<double>("getContainerChildrenTotalWidth", _ => true).SetResult(600);
            var navigation = this.Service<NavigationManager>();
            // From the review step: the discovery step's image gallery throws when it is left before its images have loaded.
            navigation.NavigateTo($"assured-lite-review-and-action/{investigationId}");
            var page = this.RenderPage<AssuredLiteLayout>(p => p.Add(l => l.Body, b =>
            {
                b.OpenComponent<Router>(0);
                b.AddComponentParameter(1, nameof(Router.AppAssembly), typeof(App).Assembly);
                b.AddComponentParameter(2, nameof(Router.Found), (RenderFragment<RouteData>)(route => found =>
                {
                    found.OpenComponent(0, route.PageType);
                    found.AddMultipleAttributes(1, route.RouteValues);
                    found.CloseComponent();
                }));
                b.CloseComponent();
            }));
            FollowStep("Summary");

            // The summary's rich text cards: background, incident findings, latent issues; each is saved on leaving it.
            page.WaitForAssertion(() => Assert.Equal(3, page.FindAll("textarea.e-rte-content:not([readonly])").Count), Wait);
            // Typed in once the page has loaded (its header's spinner gone), as a user does: a load answered later resets the cards.
            page.WaitForAssertion(() => Assert.Empty(page.FindAll(".comet-inline-spinner")), Wait);
            foreach (var (card, field, text) in new[] { (0, "backgroundInfo", "Found on the gangway audit."), (1, "summary", "The rail's bolts had worked loose.") })
            {
                await page.InvokeAsync(() => page.FindAll("textarea.e-rte-content")[card].Input(text));
                await page.InvokeAsync(() => page.FindAll("textarea.e-rte-content")[card].Change(text));
                // Saved before the next card is typed in, as a user goes from one to the next.
                await this.WaitForStoreAsync("investigation", all => all.Any(i => Text(i, "investigationId") == investigationId.ToString() && Text(i, field) == text));
            }

            await page.InvokeAsync(() => page.Find($"input[placeholder='{SummaryLite.CompletionDateReq}']").Change(DateTime.Today.ToString("yyyy-MM-dd")));
            await this.WaitForStoreAsync("investigation", all => all.Any(i => Text(i, "investigationId") == investigationId.ToString()
                && Text(i, "backgroundInfo") == "Found on the gangway audit." && Text(i, "summary") == "The rail's bolts had worked loose." && Text(i, "completionDate") is not null));

            FollowStep("Approval");
            page.WaitForAssertion(() => Assert.Contains(page.FindAll("button"), b => b.TextContent.Trim() == "Request Approval" && !b.HasAttribute("disabled")), Wait);
            ClickInPage(page, "Request Approval");
            Pick(this.Dialogs, "Approvers*", "Ann Lee (ann.lee@comet.local)");
            await this.Dialogs.InvokeAsync(() => this.Dialogs.Find(".e-multiselect").FocusOut());
            this.Dialogs.Find("textarea[placeholder='Details*']").Change("Ready for sign-off.");
            this.ClickInDialog("Send");
            await this.WaitForStoreAsync("investigationreview", all => all.Any(r => Text(r, "entityId") == investigationId.ToString()));
            var reviewId = Id(this.Api.Store.All("investigationreview").Single(r => Text(r, "entityId") == investigationId.ToString()), "reviewId");
            await this.DisposeComponentsAsync();

            await this.SignInAsAsync(approver);
            var detail = this.RenderPage<AssuredLiteReviewAndApprovalDetail>(p => p.Add(c => c.InvestigationId, investigationId).Add(c => c.ReviewId, reviewId));
            detail.WaitForAssertion(() => detail.Find("textarea").Input("All in order."), Wait);
            ClickInPage(detail, "Approve and close");
            await this.WaitForStoreAsync("investigation", all => all.Any(i => Text(i, "investigationId") == investigationId.ToString() && Text(i, "status") == "CLS"));

            // A browser follows the step's link to its address.
            void FollowStep(string step)
            {
                page.WaitForAssertion(() => Assert.Contains(page.FindAll(".stepper a"), a => a.TextContent.Contains(step)), Wait);
                navigation.NavigateTo(page.FindAll(".stepper a").First(a => a.TextContent.Contains(step)).GetAttribute("href"));
            }
        }

        /// <summary>
        /// After a full investigation's SID grid was open, the lite investigation's action tracker and review and approval pages,
        /// opened at their addresses, stay there once they have loaded it.
        /// </summary>
        [Fact]
        public async Task ActionTrackerAndReviewAndApproval_OpenedAfterASidGrid_StayWhereTheyWereOpened()
        {
            var investigationId = await this.SeedLiteInvestigationAsync();
            var fullId = await this.CreateInvestigationThroughDialogAsync("Winch failure");
            var grid = this.RenderPage<SidGrid>(p => p.Add(c => c.InvestigationId, fullId));
            grid.WaitForAssertion(() => Assert.Contains(grid.FindAll("button"), b => b.TextContent.Trim() == "Add new"), Wait);
            await this.DisposeComponentsAsync();
            var navigation = this.Services.GetRequiredService<NavigationManager>();
            var state = this.Services.GetRequiredService<IInvestigationStateUiService>();

            foreach (var (address, page) in new[] { ("assured-lite-action-tracker", typeof(ActionTracker)), ("assured-review-and-approval-lite", typeof(AssuredLiteReviewAndApproval)) })
            {
                navigation.NavigateTo($"/{address}/{investigationId}");
                var read = state.CurrentInvestigation.FirstAsync(i => i?.InvestigationId == investigationId).Timeout(Wait).ToTask();
                this.Render(b =>
                {
                    b.OpenComponent(0, page);
                    b.AddAttribute(1, "InvestigationId", investigationId);
                    b.CloseComponent();
                });
                await read;
                Assert.EndsWith($"/{address}/{investigationId}", navigation.Uri);
                await this.DisposeComponentsAsync();
            }
        }

        /// <summary>
        /// A full investigation's SID grid, opened after the lite investigation's Discover and Analyse page, holds its own investigation
        /// and does not send the lite one, still kept from that page, to root cause analysis.
        /// </summary>
        [Fact]
        public async Task SidGrid_OpenedAfterALitePage_HoldsItsOwnInvestigation()
        {
            var liteId = await this.SeedLiteInvestigationAsync();
            var fullId = await this.CreateInvestigationThroughDialogAsync("Winch failure");
            var lite = this.Service<DiscoverAndAnalyseViewModel>();
            await lite.InitAsync(liteId);
            lite.Dispose();
            var grid = this.Service<SidGridViewModel>();

            await grid.InitAsync(fullId);

            Assert.DoesNotContain($"/root-cause-analysis/{liteId}", this.Service<NavigationManager>().Uri);
            Assert.Equal("Winch failure", grid.InvestigationName);
        }

        /// <summary>The lite investigation of the audit's finding, sent for analysis as the audit's review page sends it.</summary>
        private async Task<Guid> SeedLiteInvestigationAsync()
        {
            await this.SeedAuditAsync("Gangway audit", completed: true);
            return (await this.Services.GetRequiredService<IInvestigationRestService>().FromFindingPostAsync(this.AuditId, new List<Guid> { this.FindingId })).InvestigationId;
        }
    }
}
