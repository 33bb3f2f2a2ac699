using Bunit;
using Comet.Application.CometLite;
using Comet.Application.CometLite.ActionTracker;
using Comet.Application.CometLite.CometLiteReviewAndApproval;
using Comet.Application.CometLite.DiscoverAndAnalyse;
using Comet.Application.CometLite.ReviewAndAction;
using Comet.Application.CometLite.Summary;
using Comet.Tests.Infrastructure;
using Xunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace Comet.Tests.CometLite
{
    /// <summary>
    /// The COMET Lite steps of one investigation: discover and analyse, review and action, the
    /// action tracker, the summary (behind the Investigate flag, so rendered directly) and review
    /// and approval (not gated).
    /// </summary>
    public class CometLitePagesTests : CometLitePageTests
    {
        public CometLitePagesTests(ApiServer api) : base(api)
        {
        }

        /// <summary>
        /// The page lists the notepad library the stand-in holds from its start; a row ticked takes a note of the event with the
        /// evidence typed, the other rows stay unticked, and the row's root-map sub-category opens for picking.
        /// </summary>
        [Fact]
        public async Task DiscoverAndAnalyse_ListsTheNotepadLibrary_AndTakesANote()
        {
            await this.SignInAsync();
            var (investigationId, eventId, _) = await this.CreateLiteInvestigationAsync("Forklift collision");
            var rootMapId = this.LibraryId("notepadrootmap", "C1");

            var page = this.RenderPage<DiscoverAndAnalyse>(p => p.Add(c => c.InvestigationId, investigationId));

            page.WaitForAssertion(() => Assert.Contains("Communication Verbal", page.Markup), Wait);
            page.WaitForAssertion(() => Assert.Contains("sub-category-disabled", page.Find(".sub-category-container").ClassName), Wait);
            page.WaitForAssertion(() => Assert.False(page.Find("input[role='switch']").HasAttribute("disabled")), Wait);
            // Found and ticked in one turn of the renderer: the page renders again as it loads.
            await page.InvokeAsync(() => page.FindAll("input[role='switch']")[0].Change(true));
            await WaitForAsync(() => this.Api.Store.All("cometlitenote").Any(n =>
                Text(n, "investigationEventId") == eventId.ToString() && Text(n, "notepadRootMapId") == rootMapId.ToString()));
            // The row holds its note once its sub-category opens (evidence sent before that makes a second note); typed and left in
            // one turn of the renderer, so that the row's reload after the tick doesn't clear the text in between.
            page.WaitForAssertion(() =>
            {
                Assert.DoesNotContain("sub-category-disabled", page.Find(".sub-category-container").ClassName);
                Assert.NotNull(page.Find(".detail-switch-container textarea"));
            }, Wait);
            await page.InvokeAsync(() => { page.Find(".detail-switch-container textarea").Change("Permit not signed"); page.Find(".detail-switch-container textarea").Blur(); });

            await WaitForAsync(() => this.Api.Store.All("cometlitenote").Any(n => Text(n, "notepadRootMapId") == rootMapId.ToString() && Text(n, "evidence") == "Permit not signed"));
            // The row's code C1 falls in written communication, whose root maps open for picking.
            page.WaitForAssertion(() => Assert.DoesNotContain("sub-category-disabled", page.Find(".sub-category-container").ClassName), Wait);

            // Opened again, the page finds the note by its row's code: only that row is ticked, with its evidence.
            var reopened = this.RenderPage<DiscoverAndAnalyse>(p => p.Add(c => c.InvestigationId, investigationId));
            reopened.WaitForAssertion(() => Assert.Equal(new[] { true, false }, reopened.FindAll("input[role='switch']").Select(s => s.HasAttribute("checked"))), Wait);
            Assert.Equal("Permit not signed", reopened.Find(".detail-switch-container textarea").GetAttribute("value"));
        }

        [Fact]
        public async Task ReviewAndActionLite_WithDiscoveryUnfinished_WarnsAndLeadsBackToDiscoverAndAnalyse()
        {
            await this.SignInAsync();
            var (investigationId, _, _) = await this.CreateLiteInvestigationAsync("Dropped load");

            var page = this.RenderPage<ReviewAndAction>(p => p.Add(c => c.InvestigationId, investigationId));

            page.WaitForAssertion(() => Assert.Contains("Please complete discovery and analysis", page.Markup), Wait);
            ClickInPage(page, "Back discover and analyse");

            Assert.EndsWith($"discover-and-analyse/{investigationId}", this.Services.GetRequiredService<NavigationManager>().Uri);
        }

        [Fact]
        public async Task ActionTrackerLite_ListsTheActionsOfTheInvestigation()
        {
            await this.SignInAsync();
            var (investigationId, _, _) = await this.CreateLiteInvestigationAsync("Trip on stairs");
            await this.CreateAsync("investigationaction", new { name = "Add handrail", investigationId, status = "OPE" });
            await this.CreateAsync("investigationaction", new { name = "Other site action", investigationId = Guid.NewGuid(), status = "OPE" });

            var page = this.RenderPage<ActionTracker>(p => p.Add(c => c.InvestigationId, investigationId));

            page.WaitForAssertion(() => Assert.Contains("Add handrail", page.Markup), Wait);
            Assert.DoesNotContain("Other site action", page.Markup);
        }

        [Fact]
        public async Task SummaryLite_ShowsTheInvestigationInItsForm()
        {
            await this.SignInAsync();
            var (investigationId, _, _) = await this.CreateLiteInvestigationAsync("Crane overload");

            var page = this.RenderPage<Summary>(p => p.Add(c => c.InvestigationId, investigationId));

            page.WaitForAssertion(() => Assert.Contains(page.FindAll("input"), i => i.GetAttribute("value") == "Crane overload"), Wait);
        }

        [Fact]
        public async Task SummaryLite_WithApprovalSwitchedOff_ClosesAFinishedInvestigation()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateFinishedLiteInvestigationAsync("Pallet collapse");

            var page = this.RenderPage<Summary>(p => p.Add(c => c.InvestigationId, investigationId));
            ClickInPage(page, "Close investigation");

            await this.WaitForApiAsync("investigation", all => all.Any(i => Text(i, "investigationId") == investigationId.ToString() && Text(i, "status") == "CLS"));
        }

        [Fact]
        public async Task ReviewAndApprovalLite_WithApprovalSwitchedOff_SaysSoAndLeadsBackToStepOne()
        {
            await this.SignInAsync();
            var (investigationId, _, _) = await this.CreateLiteInvestigationAsync("Vehicle reversing");

            // Not gated, so shown in its layout (toolbar and stepper) as the running program shows it.
            RenderFragment body = b =>
            {
                b.OpenComponent<CometLiteReviewAndApproval>(0);
                b.AddComponentParameter(1, nameof(CometLiteReviewAndApproval.InvestigationId), investigationId);
                b.CloseComponent();
            };
            var page = this.Render<CometLiteLayout>(p => p.Add(l => l.Body, body));

            page.WaitForAssertion(() => Assert.Contains("Approval workflow disabled", page.Markup), Wait);
            page.WaitForAssertion(() => Assert.Equal("Vehicle reversing", page.Find(".title-text").TextContent), Wait);
            ClickInPage(page, "Back to step 1");

            Assert.EndsWith($"discover-and-analyse/{investigationId}", this.Services.GetRequiredService<NavigationManager>().Uri);
        }
    }
}
