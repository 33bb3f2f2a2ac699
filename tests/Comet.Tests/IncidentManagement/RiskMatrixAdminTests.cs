/*
 * Drives the risk matrix admin pages against the test API server and checks what reaches its
 * store. Each test signs in, seeds records straight into the store or creates them through the
 * application's services, renders a page, and works its grid rows and dialogs by clicks and input
 * changes. Saves finish asynchronously, so results are polled with WaitForStoreAsync and
 * WaitForAssertion within Wait rather than read once. The deleted-meanwhile tests subscribe to the
 * toast service before rendering, delete the record through its REST service while the edit dialog
 * is open, then expect the page's failure toast after Save.
 */
using Bunit;
using Xunit;
using Comet.Application.IncidentManagement.Admin.RiskMatrix;
using Comet.Application.IncidentManagement.Admin.RiskMatrixCategory;
using Comet.Application.IncidentManagement.Admin.RiskMatrixImpact;
using Comet.Application.IncidentManagement.Admin.RiskMatrixLikelihood;
using Comet.Application.IncidentManagement.Admin.RiskMatrixSeverity;
using Comet.Model.RiskMatrixCategory;
using Comet.Model.RiskMatrixImpact;
using Comet.Model.RiskMatrixLikelihood;
using Comet.Model.RiskMatrixScore;
using Comet.Model.RiskMatrixSeverity;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Tests.Infrastructure;

namespace Comet.Tests.IncidentManagement
{
    /// <summary>
    /// The risk matrix admin pages (/admin/...): its category, impact, likelihood and severity
    /// definitions and the scores set on the matrix's tiles.
    /// </summary>
    public class RiskMatrixAdminTests : IncidentManagementTestContext
    {
        public RiskMatrixAdminTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Category_AddedAndEditedThroughItsDialog()
        {
            await this.SignInAsync();
            var page = this.RenderPage<RiskMatrixCategory>();

            ClickInPage(page, "Create Category");
            this.DialogInput("Name*").Change("Environment");
            this.DialogInput("Abbreviation* (3 char. max)").Change("ENV");
            this.ClickInDialog("Save");
            // The save completes after the click returns, so the store is polled first; reading
            // the new record's order before it exists would make Single throw.
            await this.WaitForStoreAsync("riskmatrixcategory", c => c.Any(r => Text(r, "name") == "Environment"));
            // A new category goes after the others; an edit keeps its place.
            var order = Text(this.Records("riskmatrixcategory").Single(r => Text(r, "name") == "Environment"), "order");
            // Every stored category's order must be at most the new one's, so the new category
            // sorts last: existing orders 1 and 2 with the new one at 3 pass. A record with no
            // order gives a null comparison, which is false and fails the check.
            Assert.All(this.Records("riskmatrixcategory"), r => Assert.True((int?)r["order"] <= int.Parse(order)));

            ClickInRow(page, "Environment", "Edit");
            this.DialogInput("Name*", "Environment").Change("Environmental");
            this.ClickInDialog("Save");

            // Both halves are needed. The renamed record must keep the order text read before the
            // edit, and no record may still be named Environment, which shows the edit changed the
            // record rather than adding a second one.
            await this.WaitForStoreAsync("riskmatrixcategory", c => c.Any(r => Text(r, "name") == "Environmental" && Text(r, "order") == order) && c.All(r => Text(r, "name") != "Environment"));
            page.WaitForAssertion(() => Assert.Contains("Environmental", page.Markup), Wait);
        }

        [Fact]
        public async Task Category_EditOfOneDeletedMeanwhile_TellsTheUserItWasNotSaved()
        {
            await this.SignInAsync();
            var toasts = new List<ToastMessage>();
            // Subscribing before anything is clicked means the toast raised by Save lands in the
            // list; the using declaration ends the subscription when the test returns.
            using var subscription = this.Service<IToastUiService>().Toasts.Subscribe(toasts.Add);
            var page = this.RenderPage<RiskMatrixCategory>();
            ClickInPage(page, "Create Category");
            this.DialogInput("Name*").Change("Assets");
            this.DialogInput("Abbreviation* (3 char. max)").Change("AST");
            this.ClickInDialog("Save");
            await this.WaitForStoreAsync("riskmatrixcategory", c => c.Any(r => Text(r, "name") == "Assets"));

            ClickInRow(page, "Assets", "Edit");
            this.DialogInput("Name*", "Assets").Change("Plant");
            // Another administrator deletes it while the dialog is open.
            var id = Guid.Parse(Text(this.Records("riskmatrixcategory").Single(r => Text(r, "name") == "Assets"), "riskMatrixCategoryId"));
            await this.Service<IRiskMatrixCategoryRestService>().DeleteAsync(id);
            this.ClickInDialog("Save");

            // The toast comes only after the failed save's round trip, so the check is retried
            // within Wait instead of made once.
            this.Dialogs.WaitForAssertion(() => Assert.Contains(toasts, t => t.Content == "Unable to save the category."), Wait);
        }

        [Fact]
        public async Task Impact_AddedForACategoryAndSeverity()
        {
            await this.SignInAsync();
            this.Seed("riskmatrixcategory", Guid.NewGuid(), new RiskMatrixCategoryModel { RiskMatrixCategoryId = Guid.NewGuid(), Name = "People", Abbreviation = "PEO" });
            var severityId = Guid.NewGuid();
            // The severity's id is kept so the stored impact can be matched on
            // riskMatrixSeverityId, proving the picked severity's id was saved and not only its
            // name.
            this.Seed("riskmatrixseverity", severityId, new RiskMatrixSeverityModel { RiskMatrixSeverityId = severityId, Name = "Critical" });
            var page = this.RenderPage<RiskMatrixImpact>();

            ClickInPage(page, "Create Impact");
            Pick(this.Dialogs, "Category*", "People");
            Pick(this.Dialogs, "Severity*", "Critical");
            this.DialogInput("Impact*").Change("Lost time injury");
            this.ClickInDialog("Save");

            // Text returns the id as its JSON string, which System.Text.Json writes in the same
            // lowercase hyphenated form that Guid.ToString() gives, so the two compare equal.
            await this.WaitForStoreAsync("riskmatriximpact", i => i.Any(r => Text(r, "impact") == "Lost time injury" && Text(r, "riskMatrixSeverityId") == severityId.ToString()));
            // The list names the impact's category and severity.
            page.WaitForAssertion(() => Assert.Equal(new[] { "People", "Critical", "Lost time injury" }, page.FindAll("tr.e-row").First(r => r.TextContent.Contains("Lost time injury")).QuerySelectorAll("td").Take(3).Select(c => c.TextContent.Trim())), Wait);
        }

        [Fact]
        public async Task Impact_DraggedToTheTopIsOrderedFirst()
        {
            await this.SignInAsync();
            foreach (var impact in new[] { "Near miss", "Fatality" })
            {
                var id = Guid.NewGuid();
                // The order is the store's count plus one, read before each save, so the two
                // impacts get consecutive orders: on an empty store Near miss gets 1 and Fatality
                // 2, putting Fatality below Near miss before the drag.
                this.Seed("riskmatriximpact", id, new RiskMatrixImpactModel { RiskMatrixImpactId = id, Impact = impact, Order = this.Records("riskmatriximpact").Count + 1 });
            }

            var page = this.RenderPage<RiskMatrixImpact>();
            // Waiting for the last seeded row ensures both rows exist before the drag looks them
            // up.
            page.WaitForAssertion(() => Assert.Contains("Fatality", page.Markup), Wait);
            // Both events in one turn of the renderer, so that no render between them takes the handlers away.
            await page.InvokeAsync(() =>
            {
                page.FindAll("tr.e-row").Single(r => r.TextContent.Contains("Fatality")).DragStart();
                // Row 0 is whichever row currently sorts first; dropping the dragged row on it
                // moves that row to the top.
                page.FindAll("tr.e-row")[0].Drop();
            });

            // The records are sorted by their stored order, so the first one being Fatality shows
            // the drop was saved and not just shown in the grid.
            await this.WaitForStoreAsync("riskmatriximpact", i => Text(i.OrderBy(r => (int)r["order"]).First(), "impact") == "Fatality");
        }

        [Fact]
        public async Task Likelihood_DraggedToTheTopIsOrderedFirst()
        {
            await this.SignInAsync();
            foreach (var name in new[] { "Remote", "Unlikely", "Almost certain" })
            {
                var id = Guid.NewGuid();
                // Order equals the count before each save, so on an empty store the three get 0, 1
                // and 2; the renumbering checked below must therefore rewrite all of them, not
                // only the dragged one.
                this.Seed("riskmatrixlikelihood", id, new RiskMatrixLikelihoodModel { RiskMatrixLikelihoodId = id, Name = name, Order = this.Records("riskmatrixlikelihood").Count });
            }

            var page = this.RenderPage<RiskMatrixLikelihood>();
            page.WaitForAssertion(() => Assert.Contains("Almost certain", page.Markup), Wait);
            await page.InvokeAsync(() =>
            {
                page.FindAll("tr.e-row").Single(r => r.TextContent.Contains("Almost certain")).DragStart();
                page.FindAll("tr.e-row")[0].Drop();
            });

            // The grid shows the move first; the store is then read once, without polling.
            page.WaitForAssertion(() => Assert.Contains("Almost certain", page.FindAll("tr.e-row")[0].TextContent), Wait);
            var orders = this.Records("riskmatrixlikelihood").OrderBy(l => (int)l["order"]).ToList();
            // Filtering to the three seeded names checks their relative order even if other
            // likelihoods are stored.
            Assert.Equal(new[] { "Almost certain", "Remote", "Unlikely" }, orders.Select(l => Text(l, "name")).Where(n => n is "Almost certain" or "Remote" or "Unlikely"));
            // Orders must run 1, 2, 3 … across every stored likelihood with no gaps or repeats,
            // e.g. Almost certain 1, Remote 2, Unlikely 3 when the store holds only these.
            Assert.Equal(Enumerable.Range(1, orders.Count), orders.Select(l => (int)l["order"]));
        }

        [Fact]
        public async Task Likelihood_EditOfOneDeletedMeanwhile_TellsTheUserItWasNotSaved()
        {
            await this.SignInAsync();
            var toasts = new List<ToastMessage>();
            using var subscription = this.Service<IToastUiService>().Toasts.Subscribe(toasts.Add);
            var page = this.RenderPage<RiskMatrixLikelihood>();
            ClickInPage(page, "Create Likelihood");
            this.DialogInput("Name*").Change("Occasional");
            // The likelihood dialog's textarea holds its description.
            this.Dialogs.Find("textarea").Change("Once a month");
            this.ClickInDialog("Save");
            await this.WaitForStoreAsync("riskmatrixlikelihood", l => l.Any(r => Text(r, "name") == "Occasional"));

            ClickInRow(page, "Occasional", "Edit");
            this.DialogInput("Name*", "Occasional").Change("Frequent");
            // Another administrator deletes it while the dialog is open.
            var id = Guid.Parse(Text(this.Records("riskmatrixlikelihood").Single(r => Text(r, "name") == "Occasional"), "riskMatrixLikelihoodId"));
            await this.Service<IRiskMatrixLikelihoodRestService>().DeleteAsync(id);
            this.ClickInDialog("Save");

            this.Dialogs.WaitForAssertion(() => Assert.Contains(toasts, t => t.Content == "Unable to save the likelihood."), Wait);
        }

        [Fact]
        public async Task Severity_DeletedOnlyAfterOk()
        {
            await this.SignInAsync();
            var severityId = Guid.NewGuid();
            this.Seed("riskmatrixseverity", severityId, new RiskMatrixSeverityModel { RiskMatrixSeverityId = severityId, Name = "Catastrophic" });
            var page = this.RenderPage<RiskMatrixSeverity>();

            // Delete first asks for confirmation in a dialog.
            ClickInRow(page, "Catastrophic", "Delete");
            this.ClickInDialog("Cancel");
            this.WaitForDialogsClosed();
            // Read once, right after the dialog closes, to show that Cancel sent no delete.
            Assert.NotNull(this.Api.Store.Get("riskmatrixseverity", severityId));

            ClickInRow(page, "Catastrophic", "Delete");
            this.ClickInDialog("OK");

            // Waits until no severity is left in the store, which also assumes the seeded one was
            // the only one.
            await this.WaitForStoreAsync("riskmatrixseverity", s => s.Count == 0);
            page.WaitForAssertion(() => Assert.DoesNotContain("Catastrophic", page.Markup), Wait);
        }

        [Fact]
        public async Task Severity_EditOfOneDeletedMeanwhile_TellsTheUserItWasNotSaved()
        {
            await this.SignInAsync();
            var toasts = new List<ToastMessage>();
            using var subscription = this.Service<IToastUiService>().Toasts.Subscribe(toasts.Add);
            // Created through the application's UI service, so the test does not know the record's
            // id and reads it back from the store before the delete.
            await this.Service<IRiskMatrixSeverityUiService>().CreateRiskMatrixSeverity(new RiskMatrixSeverityUpdateModel { Name = "Serious", Description = "Hospital stay" });
            var page = this.RenderPage<RiskMatrixSeverity>();

            ClickInRow(page, "Serious", "Edit");
            this.DialogInput("Name*", "Serious").Change("Grave");
            // Another administrator deletes it while the dialog is open.
            var id = Guid.Parse(Text(this.Records("riskmatrixseverity").Single(r => Text(r, "name") == "Serious"), "riskMatrixSeverityId"));
            await this.Service<IRiskMatrixSeverityRestService>().DeleteAsync(id);
            this.ClickInDialog("Save");

            this.Dialogs.WaitForAssertion(() => Assert.Contains(toasts, t => t.Content == "Unable to save the severity."), Wait);
        }

        [Fact]
        public async Task Matrix_ANewScoreSetOnEveryTileIsSaved()
        {
            await this.SignInAsync();
            var likelihoodId = Guid.NewGuid();
            var severityId = Guid.NewGuid();
            this.Seed("riskmatrixlikelihood", likelihoodId, new RiskMatrixLikelihoodModel { RiskMatrixLikelihoodId = likelihoodId, Name = "Possible" });
            this.Seed("riskmatrixseverity", severityId, new RiskMatrixSeverityModel { RiskMatrixSeverityId = severityId, Name = "Moderate" });
            // The matrix is the one a first start of the server holds, with no tile scored.
            var page = this.RenderPage<RiskMatrixAdmin>();

            // Tiles render only after the likelihoods and severities load, so the click on the
            // first unscored tile is retried until one shows New Score.
            page.WaitForAssertion(() => page.FindAll(".score-tile").First(t => t.TextContent.Contains("New Score")).Click(), Wait);
            this.DialogInputs(1)[0].Change("Medium");
            this.Dialogs.Find(".e-minimum-required-action-dropdown div.e-input").Click();
            // The action is matched on list text containing CloseCase, the same text the stored
            // score must carry.
            this.Dialogs.WaitForAssertion(() => this.Dialogs.FindAll("li.e-list-item").First(li => li.TextContent.Contains("CloseCase")).Click(), Wait);
            this.Dialogs.Find("input[type='color']").Change("#ffa500");
            this.ClickInDialog("Save");
            await this.WaitForStoreAsync("riskmatrixscore", s => s.Any(r => Text(r, "name") == "Medium" && Text(r, "minimumRequiredAction") == "CloseCase"));

            // Right after the score is saved no tile uses it yet, so the page reports the matrix
            // incomplete and ValidateRiskMatrix returns false.
            Assert.Contains("This RAM is incomplete", page.Markup);
            Assert.False(await this.Service<ICaseStateUiService>().ValidateRiskMatrix());
            page.FindAll("button").First(b => b.QuerySelector(".fa-check-circle") != null).Click();
            page.WaitForAssertion(() => page.FindAll(".score-tile").First(t => t.TextContent.Contains("Medium")).Click(), Wait);
            ClickInPage(page, "Save");

            var scoreId = Text(this.Records("riskmatrixscore").Single(r => Text(r, "name") == "Medium"), "riskMatrixScoreId");
            // One tile per likelihood and severity pair: with Possible and Moderate as the only
            // ones stored, 1 × 1 = 1 tile; any others already stored raise the count.
            var tiles = this.Records("riskmatrixlikelihood").Count * this.Records("riskmatrixseverity").Count;
            // Counts the single stored matrix's score locations that point at Medium; equality
            // with the tile count means every pair was given Medium, and Single fails if more than
            // one matrix is stored.
            await this.WaitForStoreAsync("riskmatrix", m => m.Single()["riskMatrixScoreLocations"].AsArray().Count(l => Text(l, "riskMatrixScoreId") == scoreId) == tiles);
            page.WaitForAssertion(() => Assert.Contains("The RAM is complete", page.Markup), Wait);
            // A complete RAM lets a case be made.
            Assert.True(await this.Service<ICaseStateUiService>().ValidateRiskMatrix());
        }

        [Fact]
        public async Task Score_EditOfOneDeletedMeanwhile_TellsTheUserItWasNotSaved()
        {
            await this.SignInAsync();
            var toasts = new List<ToastMessage>();
            using var subscription = this.Service<IToastUiService>().Toasts.Subscribe(toasts.Add);
            // The matrix, and its scores beside it, show once it has a likelihood and a severity.
            await this.Service<IRiskMatrixLikelihoodUiService>().CreateRiskMatrixLikelihood(new RiskMatrixLikelihoodUpdateModel { Name = "Seldom", Description = "Once in five years" });
            await this.Service<IRiskMatrixSeverityUiService>().CreateRiskMatrixSeverity(new RiskMatrixSeverityUpdateModel { Name = "Minor", Description = "First aid" });
            // The score is made through its UI service with a colour and required action; its id
            // is read back because the page finds the score by it.
            await this.Service<IRiskMatrixScoreUiService>().CreateScoreAsync(new RiskMatrixScoreUpdateModel { Name = "Extreme", Colour = "#800000", MinimumRequiredAction = "CloseCase" });
            var scoreId = Text(this.Records("riskmatrixscore").Single(r => Text(r, "name") == "Extreme"), "riskMatrixScoreId");
            var page = this.RenderPage<RiskMatrixAdmin>();

            // The score's context menu toggle is found by a title of # plus the score's id.
            page.WaitForAssertion(() => page.Find($"button.e-contextmenu-toggle[title='#{scoreId}']").Click(), Wait);
            page.WaitForAssertion(() => page.FindAll("li.e-menu-item").First(li => li.TextContent.Trim() == "Edit").Click(), Wait);
            // The edit dialog is matched by the input still holding Extreme, retried until the
            // dialog has rendered it.
            this.Dialogs.WaitForAssertion(() => this.Dialogs.FindAll(".e-dialog input.e-input").First(i => i.GetAttribute("value") == "Extreme").Change("Severe"), Wait);
            // Another administrator deletes it while the dialog is open.
            await this.Service<IRiskMatrixScoreRestService>().DeleteAsync(Guid.Parse(scoreId));
            this.ClickInDialog("Save");

            this.Dialogs.WaitForAssertion(() => Assert.Contains(toasts, t => t.Content == "Unable to save the score."), Wait);
        }
    }
}
