/*
 * These are bUnit tests of the incident management admin pages (hours worked, question sets, data
 * sets) and of the actions page of a case. Each test signs in, seeds records into the server's
 * store, renders a page, and drives it through its DOM by changing inputs, clicking, and dragging
 * and dropping. It then checks the records the page saved or the markup it draws again. Pages load
 * and save asynchronously, so every step that needs drawn content sits in WaitForAssertion, and
 * saves are checked with WaitForStoreAsync. Two helpers are shared: AnswerToggle fills one
 * question of a set, and OpenDataSet expands a named data set and hands back a way to find its row
 * again.
 */
using AngleSharp.Dom;
using Bunit;
using Xunit;
using Comet.Application.IncidentManagement.Admin.DataSets;
using Comet.Application.IncidentManagement.Admin.HoursWorked;
using Comet.Application.IncidentManagement.Admin.QuestionSet;
using Comet.Application.IncidentManagement.Workflow.Step3;
using Comet.Model.Location;
using Comet.Tests.Infrastructure;

namespace Comet.Tests.IncidentManagement
{
    /// <summary>
    /// The jobs of the incident management pages, driven through their view models over the API stand-in.
    /// </summary>
    public class IncidentManagementPagesTests : IncidentManagementTestContext
    {
        /// <summary>
        /// Hands the ApiServer to the base context; the tests reach its store through this.Api and
        /// through the base helpers Seed, Records and WaitForStoreAsync.
        /// </summary>
        public IncidentManagementPagesTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task HoursWorked_EnteredForALocationsMonthAreSaved()
        {
            // Signs in before any page is rendered, as every test here does.
            await this.SignInAsync();
            var locationId = Guid.NewGuid();
            var affectedPartyId = Guid.NewGuid();
            // Seeds one location and one affected party, so the page has a location to pick and a
            // grid row found by the text "Operators".
            this.Seed("location", locationId, new LocationModel { LocationId = locationId, Name = "North site" });
            this.Seed("affectedparty", affectedPartyId, new { affectedPartyId, name = "Operators", fteReportable = true });
            var page = this.RenderPage<HoursWorkedAdmin>();

            // WaitForAssertion reruns the lambda until it stops throwing or Wait runs out; First
            // throws while the location list is not yet drawn, so the click lands only once "North
            // site" is shown.
            page.WaitForAssertion(() => page.FindAll(".e-list-text").First(n => n.TextContent.Contains("North site")).Click(), Wait);
            // Hours typed before the location's hours are loaded are dropped by the load; its total shows once loaded.
            page.WaitForAssertion(() => Assert.Contains(page.FindAll(".e-summarycell"), c => c.TextContent.Trim() == "0"), Wait);
            // The row lookup runs inside the retry, so the hours input is set only once the grid
            // has drawn a row for the party.
            page.WaitForAssertion(() => page.FindAll("tr.e-row").First(r => r.TextContent.Contains("Operators")).QuerySelector("input[placeholder='Input hours']").Change("1200"), Wait);
            ClickInPage(page, "Save");

            // Values are compared as text, so the Guids go through ToString and the hours must
            // read exactly "1200".
            await this.WaitForStoreAsync("hoursworked", h => h.Any(r => Text(r, "locationId") == locationId.ToString() && Text(r, "affectedPartyId") == affectedPartyId.ToString() && Text(r, "hours") == "1200"));
        }

        [Fact]
        public async Task HoursWorked_ChangedAfterACancel_UpdatesTheSavedRow()
        {
            await this.SignInAsync();
            var locationId = Guid.NewGuid();
            var affectedPartyId = Guid.NewGuid();
            this.Seed("location", locationId, new LocationModel { LocationId = locationId, Name = "East site" });
            this.Seed("affectedparty", affectedPartyId, new { affectedPartyId, name = "Fitters", fteReportable = true });
            var page = this.RenderPage<HoursWorkedAdmin>();
            page.WaitForAssertion(() => page.FindAll(".e-list-text").First(n => n.TextContent.Contains("East site")).Click(), Wait);
            page.WaitForAssertion(() => Assert.Contains(page.FindAll(".e-summarycell"), c => c.TextContent.Trim() == "0"), Wait);
            // Enter looks the row up again on each call, so it finds the row the grid draws after
            // a save or cancel, not an element from an earlier render.
            void Enter(string hours) => page.WaitForAssertion(() => page.FindAll("tr.e-row").First(r => r.TextContent.Contains("Fitters")).QuerySelector("input[placeholder='Input hours']").Change(hours), Wait);
            Enter("1200");
            ClickInPage(page, "Save");
            // Saved once its reload has cleared the changes; hours typed before then are replaced by the reload.
            page.WaitForAssertion(() => Assert.True(page.FindAll("button").Single(b => b.TextContent.Trim() == "Save").HasAttribute("disabled")), Wait);

            // 1300 is typed and then cancelled, so only the 1400 typed after the cancel should
            // reach the store.
            Enter("1300");
            ClickInPage(page, "Cancel");
            Enter("1400");
            ClickInPage(page, "Save");

            await this.WaitForStoreAsync("hoursworked", h => h.Any(r => Text(r, "locationId") == locationId.ToString() && Text(r, "hours") == "1400"));
            // Exactly one hoursworked record for the location shows that the later save updated
            // the first row rather than adding a second one.
            Assert.Single(this.Records("hoursworked"), r => Text(r, "locationId") == locationId.ToString());
        }

        [Fact]
        public async Task QuestionSet_CreatedWithItsQuestionsReordered_ThenSavedAgainUnderItsId()
        {
            await this.SignInAsync();
            var page = this.RenderPage<QuestionSet>();

            // The name input may not be drawn on the first render, hence the retry.
            page.WaitForAssertion(() => page.Find("input[placeholder='Name']").Change("Vehicle incidents"), Wait);
            // Two clicks give two questions; their Question and Guidance fields are then addressed
            // by drawn order, index 0 and 1.
            ClickInPage(page, "Add Question");
            ClickInPage(page, "Add Question");
            page.FindAll("[placeholder='Question']")[0].Change("Was a vehicle involved?");
            page.FindAll("[placeholder='Question']")[1].Change("Who was driving?");
            AnswerToggle(page, 0, "Any vehicle on site");
            AnswerToggle(page, 1, "The driver's name");
            // Dragging the second item onto the first puts "Who was driving?" ahead of "Was a
            // vehicle involved?", which the stored order checks below.
            page.FindAll(".dragdrop-item")[1].DragStart();
            page.FindAll(".dragdrop-item")[0].Drop();
            ClickInPage(page, "Save");

            // Saved and reloaded: the set is edited now, with nothing left to save.
            page.WaitForAssertion(() => Assert.True(page.FindAll("button").Single(b => b.TextContent == "Save").HasAttribute("disabled")), Wait);
            // The heading has switched to the edit form, so the next save goes to the same set.
            Assert.Contains("Edit Question Set", page.Markup);
            page.Find("input[placeholder='Name']").Change("Vehicle and plant incidents");
            ClickInPage(page, "Save");

            await this.WaitForStoreAsync("questionset", q => q.Any(r => Text(r, "name") == "Vehicle and plant incidents"));
            // Both names end in "incidents", so Single proves that the rename replaced the first
            // record and did not add one.
            var stored = Assert.Single(this.Records("questionset"), q => Text(q, "name").EndsWith("incidents"));
            // Sorting the stored questions by their numeric order field and taking their names
            // gives the dragged question first.
            Assert.Equal(new[] { "Who was driving?", "Was a vehicle involved?" }, stored["questions"].AsArray().OrderBy(q => (int)q["order"]).Select(q => Text(q, "name")));

            // A set for all report and event types is listed.
            var list = this.RenderPage<QuestionSetAdmin>();
            // The list page is rendered afresh and reads from the store, so the renamed set must
            // show in its grid.
            list.WaitForAssertion(() => Assert.Contains("Vehicle and plant incidents", list.Find(".e-grid").TextContent), Wait);
        }

        [Fact]
        public async Task QuestionSet_SavedWithoutAName_ShowsTheRequiredMessageAndStoresNothing_ThenSavesNamed()
        {
            await this.SignInAsync();
            var page = this.RenderPage<QuestionSet>();

            ClickInPage(page, "Add Question");
            page.WaitForAssertion(() => page.Find("[placeholder='Question']").Change("Was anyone hurt?"), Wait);
            AnswerToggle(page, 0, "Any injury, however slight");
            ClickInPage(page, "Save");

            // Exactly one message, the name one, shows that the question, guidance and answers
            // filled above pass validation.
            page.WaitForAssertion(() => Assert.Equal(new[] { "The Name field is required." }, page.FindAll(".validation-message").Select(m => m.TextContent.Trim())), Wait);
            // The whole record is serialised to JSON, so the question text is caught wherever it
            // might sit in a stored set.
            Assert.DoesNotContain(this.Records("questionset"), q => q.ToJsonString().Contains("Was anyone hurt?"));
            page.Find("input[placeholder='Name']").Change("Injuries");
            ClickInPage(page, "Save");

            // The same page, once named, saves without being reloaded.
            await this.WaitForStoreAsync("questionset", q => q.Any(r => Text(r, "name") == "Injuries"));
        }

        /// <summary>Fills the guidance of the question set's question at that place, and its toggle's two answers.</summary>
        private static void AnswerToggle(IRenderedComponent<QuestionSet> page, int question, string guidance)
        {
            // The question index counts in drawn order, so it must be below the number of
            // questions added.
            page.FindAll("[placeholder='Guidance']")[question].Change(guidance);
            // The first two text inputs inside that question's drag item take "Yes" and then "No".
            page.FindAll(".dragdrop-item")[question].QuerySelectorAll("input[type=text]")[0].Change("Yes");
            page.FindAll(".dragdrop-item")[question].QuerySelectorAll("input[type=text]")[1].Change("No");
        }

        [Fact]
        public async Task QuestionSets_ListedAndFilteredByEventType()
        {
            await this.SignInAsync();
            var categoryId = Guid.NewGuid();
            // Both seeded sets share this category, one OBS report type and one question each, and
            // differ only in incident type, SAF against ENV.
            this.Seed("category", categoryId, new { categoryId, name = "Road traffic" });
            foreach (var (name, incidentType) in new[] { ("Vehicle checks", "SAF"), ("Spill response", "ENV") })
            {
                var id = Guid.NewGuid();
                this.Seed("questionset", id, new { questionSetId = id, name, isActive = true, questionSetReportTypes = new[] { "OBS" }, questionSetIncidentTypes = new[] { incidentType }, categoryIds = new[] { categoryId }, questions = new[] { new { name = "Where?" } } });
            }

            var page = this.RenderPage<QuestionSetAdmin>();
            // A row names the set's categories and counts its questions.
            page.WaitForAssertion(() => Assert.Equal(new[] { "Vehicle checks", "1", "Road traffic" }, page.FindAll("tr.e-row").First(r => r.TextContent.Contains("Vehicle checks")).QuerySelectorAll("td").Select(c => c.TextContent.Trim()).Where((_, i) => i is 0 or 1 or 4)), Wait);

            // Picking "Environmental" is expected to keep only the ENV set, so the SAF set leaves
            // the grid.
            Pick(page, "Event Type", "Environmental");

            page.WaitForAssertion(() => Assert.DoesNotContain("Vehicle checks", page.Find(".e-grid").TextContent), Wait);
            Assert.Contains("Spill response", page.Find(".e-grid").TextContent);
        }

        [Fact]
        public async Task QuestionSet_SwitchedOffInTheList_IsStoredInactive()
        {
            await this.SignInAsync();
            var id = Guid.NewGuid();
            this.Seed("questionset", id, new { questionSetId = id, name = "Lifting operations", isActive = true, questionSetReportTypes = new[] { "OBS" }, questionSetIncidentTypes = new[] { "SAF" } });
            var page = this.RenderPage<QuestionSetAdmin>();

            // Setting the row's switch input to false turns the set off straight from the grid,
            // with no separate save.
            page.WaitForAssertion(() => page.FindAll("tr.e-row").First(r => r.TextContent.Contains("Lifting operations")).QuerySelector("input[role=switch]").Change(false), Wait);

            // isActive is read as text, so the stored flag must read "false".
            await this.WaitForStoreAsync("questionset", q => q.Any(r => Text(r, "name") == "Lifting operations" && Text(r, "isActive") == "false"));
            // The row now shows "Off" for the set.
            page.WaitForAssertion(() => Assert.Contains("Off", page.FindAll("tr.e-row").First(r => r.TextContent.Contains("Lifting operations")).TextContent), Wait);
        }

        [Fact]
        public async Task DataSet_AddedUnderItsEventType()
        {
            await this.SignInAsync();
            var page = this.RenderPage<DataSets>();

            // The Safety accordion header is expanded first, and its own panel's new-row button is
            // then used so the set is filed under that type.
            page.WaitForAssertion(() => page.FindAll(".e-acrdn-header").First(h => h.TextContent.Trim() == "Safety").Click(), Wait);
            var panel = page.FindAll(".e-acrdn-item").First(i => i.QuerySelector(".e-acrdn-header").TextContent.Trim() == "Safety");
            panel.QuerySelector(".new-data-set-row-button").Click();
            page.WaitForAssertion(() => page.Find(".edit-name-input input").Change("Vehicle types"), Wait);
            page.Find(".data-set-row-action-buttons i.fa-check").Click();

            // A set added from the Safety panel is expected to be stored with incidentType "SAF".
            await this.WaitForStoreAsync("dataset", d => d.Any(r => Text(r, "name") == "Vehicle types" && Text(r, "incidentType") == "SAF"));
        }

        [Fact]
        public async Task DataSet_ItsValuesAreListedWhenThePageIsOpenedAgain()
        {
            await this.SignInAsync();
            var page = this.RenderPage<DataSets>();
            page.WaitForAssertion(() => page.FindAll(".e-acrdn-header").First(h => h.TextContent.Trim() == "Safety").Click(), Wait);
            page.FindAll(".e-acrdn-item").First(i => i.QuerySelector(".e-acrdn-header").TextContent.Trim() == "Safety").QuerySelector(".new-data-set-row-button").Click();
            page.WaitForAssertion(() => page.Find(".edit-name-input input").Change("PPE worn"), Wait);
            page.Find(".data-set-row-action-buttons i.fa-check").Click();
            // OpenDataSet returns a finder rather than an element, because each add redraws the
            // row and an element kept from earlier would be stale.
            var dataSet = OpenDataSet(page, "PPE worn");
            foreach (var value in new[] { "Hard hat", "Safety boots" })
            {
                // For each value the new-value row is clicked, the name typed and confirmed, and
                // the value must show before the next one is added.
                page.WaitForAssertion(() => dataSet().QuerySelector(".new-data-set-value-row").Click(), Wait);
                page.WaitForAssertion(() => dataSet().QuerySelector(".edit-name-input input").Change(value), Wait);
                dataSet().QuerySelector(".data-set-value-row-action-buttons i.fa-check").Click();
                page.WaitForAssertion(() => Assert.Contains(value, dataSet().TextContent), Wait);
            }

            // A fresh page reads the values back from the store, not from the first page's state.
            var again = this.RenderPage<DataSets>();
            again.WaitForAssertion(() => again.FindAll(".e-acrdn-header").First(h => h.TextContent.Trim() == "Safety").Click(), Wait);
            var listed = OpenDataSet(again, "PPE worn");

            // The values come back in the order they were entered, and the panel still offers
            // exactly one new-value row.
            Assert.Equal(new[] { "Hard hat", "Safety boots" }, listed().QuerySelectorAll(".data-set-value-name").Select(n => n.TextContent));
            Assert.Single(listed().QuerySelectorAll(".new-data-set-value-row"));
        }

        [Fact]
        public async Task DataSetValue_RenamedAfterAnotherUserDeletedIt_StaysListedToTryAgain()
        {
            await this.SignInAsync();
            var page = this.RenderPage<DataSets>();
            page.WaitForAssertion(() => page.FindAll(".e-acrdn-header").First(h => h.TextContent.Trim() == "Safety").Click(), Wait);
            page.FindAll(".e-acrdn-item").First(i => i.QuerySelector(".e-acrdn-header").TextContent.Trim() == "Safety").QuerySelector(".new-data-set-row-button").Click();
            page.WaitForAssertion(() => page.Find(".edit-name-input input").Change("Glove types"), Wait);
            page.Find(".data-set-row-action-buttons i.fa-check").Click();
            var dataSet = OpenDataSet(page, "Glove types");
            page.WaitForAssertion(() => dataSet().QuerySelector(".new-data-set-value-row").Click(), Wait);
            page.WaitForAssertion(() => dataSet().QuerySelector(".edit-name-input input").Change("Leather"), Wait);
            dataSet().QuerySelector(".data-set-value-row-action-buttons i.fa-check").Click();
            // The value is removed straight from the store once saved, as if another user had
            // deleted it while this page still shows it.
            await this.WaitForStoreAsync("datasetvalue", v => v.Any(r => Text(r, "name") == "Leather"));
            this.Api.Store.Remove("datasetvalue", Guid.Parse(Text(this.Records("datasetvalue").Single(r => Text(r, "name") == "Leather"), "dataSetValueId")));

            // The pencil icon opens the listed value for renaming; the new name is typed and
            // confirmed against a record that no longer exists.
            page.WaitForAssertion(() => dataSet().QuerySelector(".data-set-value-row i.fa-pencil").Click(), Wait);
            page.WaitForAssertion(() => dataSet().QuerySelector(".data-set-value-row .edit-name-input input").Change("Nitrile"), Wait);
            dataSet().QuerySelector(".data-set-value-row-action-buttons i.fa-check").Click();

            // The pencil icon back on the row shows it left edit mode and stays listed, now named
            // "Nitrile".
            page.WaitForAssertion(() => Assert.NotNull(dataSet().QuerySelector(".data-set-value-row i.fa-pencil")), Wait);
            Assert.Equal("Nitrile", dataSet().QuerySelector(".data-set-value-name").TextContent);
        }

        /// <summary>Opens the panel of the data set of that name once it is drawn; gives its row as it stands.</summary>
        private static Func<IElement> OpenDataSet(IRenderedComponent<DataSets> page, string name)
        {
            // Row queries the page again on each call; ?. skips rows with no name element, and
            // First throws until the named row is drawn, which the callers' retries absorb.
            IElement Row() => page.FindAll(".data-set-row").First(r => r.QuerySelector(".data-set-name")?.TextContent == name);
            // Clicking the header opens the panel, and the new-value row appearing confirms that
            // it is open before the finder is returned.
            page.WaitForAssertion(() => Row().QuerySelector(".e-acrdn-header").Click(), Wait);
            page.WaitForAssertion(() => Assert.NotNull(Row().QuerySelector(".new-data-set-value-row")), Wait);
            return Row;
        }

        [Fact]
        public async Task CaseAction_AddedFromTheCaseToolbarAndTracked()
        {
            await this.SignInAsync();
            // SeedCase stores a case and returns its id, and RenderCase renders the actions page
            // for that case.
            var caseId = this.SeedCase();
            var page = this.RenderCase<CaseActions>(caseId);

            ClickInPage(page, "Add Actions");
            // Fields in the dialog are found by their labels; "Action*" carries the required
            // marker as part of its text.
            this.DialogInput("Action*").Change("Mark the walkway");
            Pick(this.Dialogs, "Assignee", "Admin User");
            // The due date is one week from today, written in the yyyy-MM-dd form of a date input.
            this.DialogInput("Due Date").Change(DateTime.Today.AddDays(7).ToString("yyyy-MM-dd"));
            this.ClickInDialog("Save");

            // The action must be stored against this case's id, and the page then lists it.
            await this.WaitForStoreAsync("actionentity", a => a.Any(r => Text(r, "caseId") == caseId.ToString() && Text(r, "name") == "Mark the walkway"));
            page.WaitForAssertion(() => Assert.Contains("Mark the walkway", page.Markup), Wait);
        }
    }
}
