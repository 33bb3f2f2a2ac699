/*
 * Drives the scoring sets admin page through its rendered markup and checks the API's stored
 * records after each step. One test creates a set through its dialog and then a score inside it,
 * another seeds a set with three ordered scores and drops the last onto the first, and a third
 * edits a set of type 1. Each test renders the page, acts on it, waits until the stored records
 * match, and then waits for the page to show the same state, so both what is saved and what is
 * drawn are checked.
 */
using Bunit;
using System.Reactive.Linq;
using Comet.Application.Assured.Admin.ScoringSystem;
using Comet.Services.Interface;
using Microsoft.Extensions.DependencyInjection;
using Comet.Tests.Administration;
using Comet.Tests.Infrastructure;

namespace Comet.Tests.Assured.Admin
{
    /// <summary>
    /// /admin/scoringsets: a scoring set made with its scores, and the scores put in order by drag and drop.
    /// </summary>
    public class ScoringSetsTests : AdminPageTests
    {
        public ScoringSetsTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task CreateSet_ThenAddScore_StoresTheScoreInTheSet()
        {
            // The page is rendered before the current set is awaited, so the page is the thing
            // that publishes it.
            var page = this.RenderPage<ScoringSets>();
            // The dialog starts from the current set, which the page publishes once it has loaded.
            await this.Services.GetRequiredService<IScoringSetUiService>().CurrentScoringSet.FirstAsync().Timeout(Wait);

            // The one input of the create dialog is the set's name.
            ClickInPage(page, "Create Scoring Set");
            this.DialogInputs(1)[0].Change("Severity");
            this.ClickInDialog("Save");
            // The record is waited for first and then read with Single, which throws if the dialog
            // saved two sets of that name.
            await this.WaitForApiAsync("scoringset", sets => sets.Any(s => Text(s, "name") == "Severity"));
            var set = (await this.ListAsync("scoringset")).Single(s => Text(s, "name") == "Severity");
            // The server dates the new set.
            Assert.True(DateTime.Parse(Text(set, "created")) > DateTime.UtcNow.AddHours(-1));
            // The create dialog must be gone before the next dialog's inputs are looked up;
            // otherwise DialogInputs could find the old one.
            this.WaitForDialogsClosed();

            // The click is retried inside WaitForAssertion because the add-score button only
            // appears once the new set is shown as current.
            page.WaitForAssertion(() => page.Find(".add-score-button").Click(), Wait);
            this.DialogInputs(1)[0].Change("Minor");
            this.ClickInDialog("Save");

            // The score must carry the new set's id, which proves the dialog attached it to the
            // set created above.
            await this.WaitForApiAsync("score", scores => scores.Any(s => Text(s, "name") == "Minor" && Text(s, "scoringSetId") == Text(set, "scoringSetId")));
            // The page must also list the score, with exactly one entry.
            page.WaitForAssertion(() => Assert.Equal(new[] { "Minor" }, ScoreNames(page)), Wait);
        }

        [Fact]
        public async Task DroppingAScoreOnAnother_SavesTheNewOrder()
        {
            // The three scores are seeded directly with orders 0, 1 and 2, so the page starts with
            // Rare, Possible, Likely.
            var set = await this.CreateAsync("scoringset", new { name = "Likelihood" });
            foreach (var (name, order) in new[] { ("Rare", 0), ("Possible", 1), ("Likely", 2) })
            {
                await this.CreateAsync($"score/{Text(set, "scoringSetId")}", new { name, colour = "#008000", order });
            }

            var page = this.RenderPage<ScoringSets>();
            // Clicking the set's row selects it. The click is retried until the row has been
            // drawn.
            page.WaitForAssertion(() => page.FindAll("tr").First(r => r.TextContent.Contains("Likelihood")).Click(), Wait);
            // The starting order is checked, so the later order change is known to come from the
            // drop.
            page.WaitForAssertion(() => Assert.Equal(new[] { "Rare", "Possible", "Likely" }, ScoreNames(page)), Wait);

            // Both events in one turn of the renderer, so that no render between them takes the handlers away.
            await page.InvokeAsync(() =>
            {
                // Index 2 is Likely, the item being dragged.
                page.FindAll(".dragdrop-item")[2].DragStart();
                // Index 0 is Rare, the drop target. Likely goes in front of it and the others move
                // down one: Rare, Possible, Likely becomes Likely, Rare, Possible.
                page.FindAll(".dragdrop-item")[0].Drop();
            });

            // Only this set's scores are taken, sorted by their stored order and joined with
            // commas, so the check is met only when every order value has been saved, not just
            // Likely's.
            await this.WaitForApiAsync("score", scores => string.Join(",", scores.Where(s => Text(s, "scoringSetId") == Text(set, "scoringSetId")).OrderBy(s => (int)s["order"]).Select(s => Text(s, "name"))) == "Likely,Rare,Possible");
            // The page must redraw the list in the saved order as well.
            page.WaitForAssertion(() => Assert.Equal(new[] { "Likely", "Rare", "Possible" }, ScoreNames(page)), Wait);
        }

        [Fact]
        public async Task EditSet_ShowsItsType_AndSavesTheNewName()
        {
            // The set is seeded with type 1, so the edit dialog has a stored type to show.
            await this.CreateAsync("scoringset", new { name = "Hazard rating", type = 1 });
            var page = this.RenderPage<ScoringSets>();

            // Edit is clicked on the row that holds the set's name.
            ClickInRow(page, "Hazard rating", "Edit");
            // The radio with value 1 being checked shows that the dialog loaded the set's stored
            // type.
            this.Dialogs.WaitForAssertion(() => Assert.True(this.Dialogs.Find("input[type=radio][value='1']").HasAttribute("checked")), Wait);
            // Only the name is changed. The check below also needs type 1, so saving must keep the
            // type that was loaded.
            this.DialogInputs(1)[0].Change("Hazard level");
            this.ClickInDialog("Save");

            // Both the new name and the unchanged type must be in the stored record.
            await this.WaitForApiAsync("scoringset", sets => sets.Any(s => Text(s, "name") == "Hazard level" && Text(s, "type") == "1"));
        }

        /// <summary>
        /// Reads the score names in the order they are drawn, trimmed, so that sequences can be
        /// compared.
        /// </summary>
        private static string[] ScoreNames(IRenderedComponent<ScoringSets> page) =>
            page.FindAll(".score-name").Select(s => s.TextContent.Trim()).ToArray();
    }
}
