using System.Text.Json.Nodes;
using Bunit;
using Comet.Application.Assured.AssuredLite.ActionTracker;
using Comet.Application.Assured.AssuredLite.AssuredLiteReviewAndApproval;
using Comet.Application.Assured.AssuredLite.DiscoverAndAnalyse;
using Comet.Application.Assured.AssuredLite.ReviewAndAction;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Tests.Infrastructure;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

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

        /// <summary>The lite investigation of the audit's finding, sent for analysis as the audit's review page sends it.</summary>
        private async Task<Guid> SeedLiteInvestigationAsync()
        {
            await this.SeedAuditAsync("Gangway audit", completed: true);
            return (await this.Services.GetRequiredService<IInvestigationRestService>().FromFindingPostAsync(this.AuditId, new List<Guid> { this.FindingId })).InvestigationId;
        }
    }
}
