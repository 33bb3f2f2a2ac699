using Bunit;
using Comet.Application.CometLite.ReviewAndAction;
using Comet.Tests.Infrastructure;
using Xunit;

namespace Comet.Tests.CometLite
{
    /// <summary>
    /// /review-and-action-lite (behind the Investigate flag, so rendered directly): with discovery
    /// done, the root causes found are listed by sub-category with their evidence, and a preventive
    /// action is added to one; with evidence missing it says which.
    /// </summary>
    public class ReviewAndActionLiteTests : CometLitePageTests
    {
        public ReviewAndActionLiteTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task WithDiscoveryDone_ListsTheRootCausesWithEvidence_AndAddsAPreventiveAction()
        {
            await this.SignInAsync();
            var (investigationId, rootCauseId) = await this.SeedDiscoveryAsync("Hoist failure", "Lift plan missing", "No written lift method");

            var page = this.RenderPage<ReviewAndAction>(p => p.Add(c => c.InvestigationId, investigationId));

            page.WaitForAssertion(() => Assert.Contains("No written lift method", page.Markup), Wait);
            Assert.Contains("Procedure not written", page.Markup);
            Assert.Contains("No preventive actions", page.Markup);

            page.Find(".actions-container .edit-pencil").Click();
            this.Dialogs.WaitForAssertion(() => this.Dialogs.Find(".e-combobox input").Change("Fit load limiter"), Wait);
            this.ClickInDialog("Add action");

            await WaitForAsync(() => this.Api.Store.All("investigationaction").Any(a =>
                Text(a, "action") == "Fit load limiter" && Text(a, "investigationRootCauseId") == rootCauseId.ToString()));
        }

        /// <summary>
        /// Review and action opens only once every note and every root cause found has its
        /// evidence; otherwise it says which is missing.
        /// </summary>
        [Theory]
        [InlineData("", "No written lift method", "Please ensure(?! root cause)")]
        [InlineData("Lift plan missing", " ", "Please ensure root cause")]
        public async Task WithEvidenceMissing_SaysWhichAndOffersNoActions(string noteEvidence, string rootCauseDetails, string warning)
        {
            await this.SignInAsync();
            var (investigationId, _) = await this.SeedDiscoveryAsync("Hoist failure", noteEvidence, rootCauseDetails);

            var page = this.RenderPage<ReviewAndAction>(p => p.Add(c => c.InvestigationId, investigationId));

            page.WaitForAssertion(() => Assert.Contains("Please complete discovery and analysis", page.Markup), Wait);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(page.Markup, warning));
            Assert.Empty(page.FindAll(".actions-container"));
        }

        /// <summary>A COMET Lite investigation with a note and a root cause found, with the evidence given.</summary>
        private async Task<(Guid InvestigationId, Guid RootCauseId)> SeedDiscoveryAsync(string name, string noteEvidence, string rootCauseDetails)
        {
            var (investigationId, eventId, cometFactorId) = await this.CreateLiteInvestigationAsync(name);
            var notepadRootMapId = this.LibraryId("notepadrootmap", "C1");
            this.Seed("cometlitenote", new { cometLiteNoteId = Guid.NewGuid(), investigationEventId = eventId, notepadRootMapId, evidence = noteEvidence });
            var rootCauseId = Guid.NewGuid();
            this.Seed("investigationrootcause", new
            {
                investigationRootCauseId = rootCauseId, investigationCometFactorId = cometFactorId, rootMapId = this.LibraryId("rootmap", "C1"),
                description = "Procedure not written", details = rootCauseDetails,
            });
            return (investigationId, rootCauseId);
        }
    }
}
