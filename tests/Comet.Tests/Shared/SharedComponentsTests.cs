/*
 * Renders each small shared component on its own, or inside the modal dialog host when it opens a
 * dialog, and checks it through its parameters, its callbacks and the API records it reads.
 * Callbacks write to local variables so each test can assert what the component reported.
 * Dialog-opening services are called inside InvokeAsync so that they run on the renderer's
 * dispatcher. Records are created through the API or saved straight into the test server's store,
 * and the helpers at the end parse ids and build question-set records.
 */
using System.Text.Json.Nodes;
using Bunit;
using Xunit;
using Comet.Application.IncidentManagement.Admin.QuestionSet;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.DialogSystem;
using Comet.Model.Location;
using Comet.Services.Interface;
using Comet.Shared.Components.Admin;
using Comet.Shared.Components.CategoryMultiSelect;
using Comet.Shared.Components.InfoPanel;
using Comet.Shared.Components.InvestigationWarningView;
using Comet.Shared.Components.Locations;
using Comet.Tests.Infrastructure;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace Comet.Tests.Shared
{
    /// <summary>
    /// The smaller shared components, each doing its job as the page that hosts it uses it.
    /// </summary>
    public class SharedComponentsTests : SharedTests
    {
        public SharedComponentsTests(ApiServer api) : base(api)
        {
        }

        [Theory]
        [InlineData("Delete", true)]
        [InlineData("Cancel", false)]
        public async Task DeleteConfirmation_AnswersWithTheButtonChosen(string button, bool expected)
        {
            // The answer stays null until the callback fires, so a test that never got an answer
            // fails the comparison instead of matching false.
            bool? answer = null;
            var modal = this.Render<DeleteConfirmationModal>(p => p
                .Add(m => m.Visible, true)
                .Add(m => m.ItemType, "change")
                .Add(m => m.ItemName, "Shift swap")
                .Add(m => m.ConfirmationChanged, v => answer = v));

            // The prompt joins the item type and the item name with a space.
            Assert.Contains("change Shift swap?", modal.Markup);
            await ClickAsync(modal, button);

            Assert.Equal(expected, answer);
        }

        [Fact]
        public async Task Checklist_ShowsWhatIsMissing_UntilClosed()
        {
            var dialogs = this.Render<ModalDialogHost>();
            // The returned task is kept and awaited after Close with a time limit, so the test
            // fails if closing the dialog doesn't complete it.
            Task shown = null;
            await dialogs.InvokeAsync(() => { shown = this.Services.GetRequiredService<ICometModalUiService>().ShowChecklistModal(new List<string> { "Add a root cause" }, "Before closing:"); });

            dialogs.WaitForAssertion(() =>
            {
                Assert.Contains("Before closing:", dialogs.Markup);
                Assert.Equal("Add a root cause", dialogs.Find("p[style='color: red']").TextContent);
            }, Wait);
            await ClickAsync(dialogs, "Close");
            await shown.WaitAsync(Wait);
        }

        [Fact]
        public void InfoPanel_ShowsItsContentInItsTypesColours()
        {
            var panel = this.Render<InfoPanel>(p => p.Add(i => i.Content, "Read only").Add(i => i.Type, "warning"));

            // The Type value becomes a class on the container and, prefixed with icon-, a class on
            // the icon.
            Assert.Contains("warning", panel.Find("div.panel-container").ClassList);
            Assert.Contains("icon-warning", panel.Find("span.icon").ClassList);
            Assert.Contains("Read only", panel.Markup);
        }

        /// <summary>
        /// Offered: the live categories of the incident type and those of no type; a chosen
        /// category the type doesn't allow is dropped from the value.
        /// </summary>
        [Fact]
        public async Task CategoryMultiSelect_OffersTheTypesCategories_AndReportsThePick()
        {
            var falls = await this.CreateAsync("category", new { name = "Falls", incidentTypes = new[] { "SAF" } });
            var spills = await this.CreateAsync("category", new { name = "Spills", incidentTypes = new[] { "ENV" } });
            var slips = await this.CreateAsync("category", new { name = "Slips", incidentTypes = Array.Empty<string>() });
            // A deleted category, which must not be offered.
            await this.CreateAsync("category", new { name = "Retired", deleted = true });
            List<Guid> value = null;
            var select = this.Render<CategoryMultiSelect>(p => p
                .Add(c => c.IncidentType, "SAF")
                .Add(c => c.Value, new List<Guid> { Id(falls, "categoryId"), Id(spills, "categoryId") })
                .Add(c => c.ValueChanged, v => value = v));

            // Without any user action, the value is reported once with the disallowed category
            // removed, leaving only the first.
            select.WaitForAssertion(() => Assert.Equal(new[] { Id(falls, "categoryId") }, value), Wait);
            await ActAsync(select, ".e-multiselect .e-input", _ => true, e => e.Click());
            // Offered are the category of the component's incident type and the one with no type;
            // the other type's category and the deleted one are absent. The names are sorted
            // because the list order isn't checked.
            Assert.Equal(new[] { "Falls", "Slips" }, select.FindAll("li.e-list-item").Select(li => li.TextContent.Trim()).Order());

            await ActAsync(select, "li.e-list-item", li => li.TextContent.Trim() == "Slips", li => li.Click());
            // The multi-select hands its picks over on blur, so focus may leave only once the pick has shown.
            select.WaitForAssertion(() => Assert.Contains(select.FindAll("li.e-list-item.e-active"), li => li.TextContent.Trim() == "Slips"), Wait);
            await ActAsync(select, ".e-multiselect", _ => true, m => m.FocusOut());
            // The reported value is compared without regard to order: the kept category plus the
            // newly picked one.
            select.WaitForAssertion(() => Assert.Equal(new[] { Id(falls, "categoryId"), Id(slips, "categoryId") }.Order(), value.Order()), Wait);
        }

        [Fact]
        public async Task LocationSelector_PicksALocationFromTheTree_ButNoArchivedOne()
        {
            // Three locations: a site with a child yard, and an archived depot at the root.
            var site = new LocationModel { LocationId = Guid.NewGuid(), Name = "North site" };
            var yard = new LocationModel { LocationId = Guid.NewGuid(), Name = "Yard", ParentLocationId = site.LocationId };
            var depot = new LocationModel { LocationId = Guid.NewGuid(), Name = "Old depot", IsArchived = true };
            Guid? picked = null;
            var dialogs = this.Render<ModalDialogHost>();
            var selector = this.Render<LocationSelector>(p => p
                .Add(s => s.Locations, new[] { site, yard, depot })
                .Add(s => s.ShowSelectButton, true)
                .Add(s => s.SelectedLocationIdChanged, id => picked = id));

            await ClickAsync(selector, "Select");
            dialogs.WaitForAssertion(() => Assert.DoesNotContain("Old depot", dialogs.Find(".e-treeview").TextContent), Wait);
            // The parent node is expanded first so that its child's checkbox can be reached.
            await ActAsync(dialogs, $"li[data-uid='{site.LocationId}'] .e-icon-expandable", _ => true, e => e.Click());
            // Nodes are found by data-uid, which carries the location id.
            await ActAsync(dialogs, $"li[data-uid='{yard.LocationId}'] input[type=checkbox]", _ => true, c => c.Change(true));
            await ClickAsync(dialogs, "Ok");

            // The callback receives the id of the checked child.
            selector.WaitForAssertion(() => Assert.Equal(yard.LocationId, picked), Wait);
        }

        /// <summary>
        /// A step stays hidden behind a warning while its investigation isn't ready for it:
        /// unassessed events first, then no COMET factors; the button leads back to the SID grid.
        /// </summary>
        [Theory]
        [InlineData(false, "Please complete SID grid")]
        [InlineData(true, "Comet factors not found")]
        public async Task WarningView_HidesTheStepUntilTheInvestigationIsReady(bool eventAssessed, string title)
        {
            await this.SignInAsync();
            // The investigation is created through the dialog, and one event is added to it:
            // unassessed in the first case, marked as an incident in the second.
            var id = await this.CreateInvestigationThroughDialogAsync("Crane collapse");
            await this.CreateAsync("investigationevent", new { investigationId = id, description = "Jib buckled", isIncident = eventAssessed });
            var view = this.Render<InvestigationWarningView>(p => p.AddChildContent("<p id=\"step\">Root cause review</p>"));

            // The state and COMET factor services are loaded for the new investigation; the view's
            // outcome rests on what they hold, which differs between the cases only in the event's
            // assessment.
            await view.InvokeAsync(async () =>
            {
                await this.Services.GetRequiredService<IInvestigationStateUiService>().InitAsync(id);
                await this.Services.GetRequiredService<IInvestigationCometFactorUiService>().InitAsync(id);
            });

            view.WaitForAssertion(() =>
            {
                Assert.Contains(title, view.Markup);
                Assert.Empty(view.FindAll("#step"));
            }, Wait);
            await ClickAsync(view, "Back SID grid");
            // Only the end of the address is checked, because the base URI belongs to the test
            // host.
            Assert.EndsWith($"sid-grid/{id}", this.Services.GetRequiredService<NavigationManager>().Uri);
        }

        /// <summary>
        /// The question-set list filters its grid through the grid wrapper: a report type keeps
        /// the sets of that type, and clearing the filters shows them all again.
        /// </summary>
        [Fact]
        public async Task QuestionSetTable_FiltersByReportType_AndClears()
        {
            // The records go straight into the server's store rather than through the API: one set
            // with a report type and one with none.
            this.Api.Store.Save("questionset", QuestionSet("Observation questions", "OBS"));
            this.Api.Store.Save("questionset", QuestionSet("General questions"));
            var page = this.Render<QuestionSetAdmin>();
            page.WaitForAssertion(() => Assert.Contains("General questions", page.Markup), Wait);

            // The page holds several multi-selects; the one whose text mentions Report Type is
            // chosen, and its input is clicked to open the list.
            await ActAsync(page, ".e-multiselect", m => m.TextContent.Contains("Report Type"), m => m.QuerySelector(".e-input").Click());
            await ActAsync(page, "li.e-list-item", li => li.TextContent.Trim() == "Observation", li => li.Click());

            page.WaitForAssertion(() =>
            {
                Assert.Contains("Observation questions", page.Markup);
                Assert.DoesNotContain("General questions", page.Markup);
            }, Wait);
            await ClickAsync(page, "Clear Filters");
            // After clearing, the set with no report type shows again.
            page.WaitForAssertion(() => Assert.Contains("General questions", page.Markup), Wait);
        }

        /// <summary>
        /// Parses the Guid stored under the given property of an API record.
        /// </summary>
        private static Guid Id(JsonObject record, string property) => Guid.Parse(Text(record, property));

        /// <summary>
        /// A minimal active question set: only the given report types, with empty incident-type and
        /// category lists.
        /// </summary>
        private static JsonObject QuestionSet(string name, params string[] reportTypes) => new()
        {
            ["name"] = name,
            ["isActive"] = true,
            ["questionSetReportTypes"] = new JsonArray(reportTypes.Select(t => (JsonNode)t).ToArray()),
            ["questionSetIncidentTypes"] = new JsonArray(),
            ["categories"] = new JsonArray(),
        };
    }
}
