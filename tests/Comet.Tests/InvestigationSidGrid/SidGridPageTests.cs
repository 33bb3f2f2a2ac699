/*
 * Each test signs in, makes an investigation, seeds events or supporting data through the API, and
 * only then renders the grid, so the grid loads what was seeded. It then drives the grid with
 * bUnit events and checks the records the API holds, sometimes also the markup. RenderSidGrid also
 * renders the dialog host and stores it in Host, which the insert tests read for the dialog.
 * ChooseFromTileMenu is the shared path into a tile's context menu, and it always picks the first
 * toggle that matches.
 */
using System.Text.Json.Nodes;
using Bunit;
using Comet.Application.Investigation.SidGrid;
using Comet.DialogSystem;
using Comet.Tests.Administration;
using Comet.Tests.Infrastructure;
using Xunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Comet.Tests.InvestigationSidGrid
{
    /// <summary>
    /// /sid-grid/{id} (behind the Investigate flag, so rendered directly): events and their
    /// supporting data added, edited, inserted and reordered as a user does it on the grid.
    /// </summary>
    public class SidGridPageTests : SidGridTestsBase
    {
        /// <summary>
        /// A single Enter key event shared by the add tests; pressing it on the new tile's textbox
        /// is what commits the typed text, with no focus change involved.
        /// </summary>
        private static readonly KeyboardEventArgs Enter = new KeyboardEventArgs { Key = "Enter" };

        /// <summary>
        /// The ApiServer is handed on to the base class, whose API these tests seed and then check.
        /// </summary>
        public SidGridPageTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task AddNew_TypedAndEntered_StoresTheEventForTheInvestigation()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Pump trip");
            var page = this.RenderSidGrid(investigationId);

            // The new-event input only exists after "Add new" is clicked, so the next line waits
            // for it before any Find.
            ClickInPage(page, "Add new");
            page.WaitForAssertion(() => page.Find("#input-new-event"), Wait);
            page.Find("#input-new-event").Input("Pump tripped on low flow");
            page.Find(".investigation-event-tile-create .event-textbox").KeyPress(Enter);

            // The match needs both the investigation id and the description, so events of other
            // investigations held by the same API cannot satisfy it.
            await this.WaitForApiAsync("investigationevent", events => events.Any(e =>
                Text(e, "investigationId") == investigationId.ToString() && Text(e, "description") == "Pump tripped on low flow"));
            // The API check alone would pass even without a redraw; this also proves the grid
            // re-rendered with the new event.
            page.WaitForAssertion(() => Assert.Contains("Pump tripped on low flow", page.Markup), Wait);
        }

        [Fact]
        public async Task AddNewUnderAnEvent_StoresTheSupportingDataForThatEvent()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Valve leak");
            var eventId = await this.CreateEventAsync(investigationId, "Valve leaked", 0);
            var page = this.RenderSidGrid(investigationId);

            // With one seeded event there is exactly one create-data button, and its input id
            // carries that event's id.
            page.WaitForAssertion(() => page.Find(".investigation-event-data-tile-create button"), Wait);
            page.Find(".investigation-event-data-tile-create button").Click();
            page.WaitForAssertion(() => page.Find($"#input-new-event-data-{eventId}"), Wait);
            page.Find($"#input-new-event-data-{eventId}").Input("Gasket was cracked");
            page.Find(".investigation-event-data-tile-create .event-textbox").KeyPress(Enter);

            // The record is matched by its parent event id, which proves the data was filed under
            // the event whose button was clicked.
            await this.WaitForApiAsync("investigationeventdata", data => data.Any(d =>
                Text(d, "investigationEventId") == eventId.ToString() && Text(d, "description") == "Gasket was cracked"));
        }

        [Fact]
        public async Task EditFromTheTileMenu_SavesTheNewDescription()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Crane stop");
            var eventId = await this.CreateEventAsync(investigationId, "Crane stopped", 0);
            var page = this.RenderSidGrid(investigationId);

            // With no prefix, the first menu toggle on the page is the event tile's, since that
            // event has no supporting data yet.
            this.ChooseFromTileMenu(page, "edit");
            page.WaitForAssertion(() => page.Find($"#input-{eventId}"), Wait);
            // Unlike the add tests, an edit is committed by losing focus: Change sets the value
            // and the FocusOut below triggers the save.
            page.Find($"#input-{eventId}").Change("Crane stopped mid lift");
            page.Find(".investigation-event-tile .event-textbox").FocusOut();

            // Matched by the event's own id, because an edit keeps the record and only its
            // description changes.
            await this.WaitForApiAsync("investigationevent", events => events.Any(e =>
                Text(e, "investigationEventId") == eventId.ToString() && Text(e, "description") == "Crane stopped mid lift"));
        }

        [Fact]
        public async Task EditSupportingDataFromItsTileMenu_SavesTheNewDescription()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Lift fault");
            var eventId = await this.CreateEventAsync(investigationId, "Lift stopped", 0);
            var data = await this.CreateAsync("investigationeventdata", new { investigationEventId = eventId, description = "Door sensor dirty", order = 0 });
            var dataId = Text(data, "investigationEventDataId");
            var page = this.RenderSidGrid(investigationId);

            // The trailing space makes the prefix a descendant selector, ".event-data-column
            // button.e-contextmenu-toggle", so the supporting data tile's menu opens instead of
            // the event's.
            this.ChooseFromTileMenu(page, "edit", ".event-data-column ");
            page.WaitForAssertion(() => page.Find($"#input-{dataId}"), Wait);
            page.Find($"#input-{dataId}").Change("Door sensor dirty and loose");
            // Here focus leaves the input group wrapper of the data tile rather than an event
            // textbox.
            page.Find(".event-data-column .e-input-group").FocusOut();

            await this.WaitForApiAsync("investigationeventdata", datas => datas.Any(d =>
                Text(d, "investigationEventDataId") == dataId && Text(d, "description") == "Door sensor dirty and loose"));
        }

        [Fact]
        public async Task InsertAfterFromTheTileMenu_StoresTheNewEventThroughTheDialog()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Forklift");
            await this.CreateEventAsync(investigationId, "Forklift reversed", 0);
            var page = this.RenderSidGrid(investigationId);

            // "insertright" opens the "Insert event" dialog, which renders in Host, not in the
            // grid.
            this.ChooseFromTileMenu(page, "insertright");
            this.WaitForHostText("Insert event");
            this.Host.WaitForAssertion(() => this.Host.Find(".e-dialog input.e-input"), Wait);
            var input = this.Host.Find(".e-dialog input.e-input");
            // Raising both input and change sets the value whichever event the dialog's binding
            // listens to.
            input.Input("Horn was not sounded");
            input.Change("Horn was not sounded");
            this.ClickInHost("Save");

            await this.WaitForApiAsync("investigationevent", events => events.Any(e =>
                Text(e, "investigationId") == investigationId.ToString() && Text(e, "description") == "Horn was not sounded"));
            // A successful save also closes the dialog, so no .e-dialog element may remain in the
            // host.
            this.Host.WaitForAssertion(() => Assert.Empty(this.Host.FindAll(".e-dialog")), Wait);
        }

        [Fact]
        public async Task InsertWithNoDescription_StoresNothing_AndKeepsTheDialogOpen()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Scaffold");
            await this.CreateEventAsync(investigationId, "Board slipped", 0);
            var page = this.RenderSidGrid(investigationId);

            // Save is clicked with the dialog input left empty.
            this.ChooseFromTileMenu(page, "insertleft");
            this.WaitForHostText("Insert event");
            this.ClickInHost("Save");

            // The dialog still showing its title after Save means the empty entry was refused.
            this.WaitForHostText("Insert event");
            // Only the event seeded above may remain for this investigation.
            Assert.Single((await this.ListAsync("investigationevent")).Where(e => Text(e, "investigationId") == investigationId.ToString()));
        }

        [Fact]
        public async Task DraggingAnEventOntoAnother_StoresTheNewOrder()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Hose burst");
            var first = await this.CreateEventAsync(investigationId, "Pressure rose", 0);
            var second = await this.CreateEventAsync(investigationId, "Hose burst", 1);
            var page = this.RenderSidGrid(investigationId);

            // One create-data button per event, so a count of two means both events have rendered
            // before the drag begins.
            page.WaitForAssertion(() => Assert.Equal(2, page.FindAll(".investigation-event-data-tile-create button").Count), Wait);
            page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("div.event-columns > div[draggable]").Count), Wait);
            // Awaited: the group renders again on the drag start, so the drop must find the tiles of that render.
            await page.FindAll("div.event-columns > div[draggable]")[1].DragStartAsync();
            // The second event (order 1) is dropped onto the first (order 0), so the expected
            // orders swap: second becomes 0 and first becomes 1.
            await page.FindAll("div.event-columns > div[draggable]")[0].DropAsync();

            // Order gives null for an event it cannot find, so the condition stays false until
            // both events are present.
            await this.WaitForApiAsync("investigationevent", events =>
                Order(events, second) == 0 && Order(events, first) == 1);
        }

        [Fact]
        public async Task ChartInvestigation_ShowsTheIncidentAndItsSupportingDataAsChartNodes()
        {
            await this.SignInAsync();
            // A chart investigation (its SID type offered by the dialog only with reliability on), sent as the dialog sends it.
            var investigation = await this.CreateAsync("investigation", new { name = "Furnace", format = "COM", sidType = "CRT" });
            var investigationId = Guid.Parse(Text(investigation, "investigationId"));
            // Chart nodes build the tree: the incident is at level 0, and its supporting data is
            // at level 1 with the incident as parentId.
            var incidentId = await this.CreateEventAsync(investigationId, "Furnace overheated", 0);
            var data = await this.CreateAsync("investigationeventdata", new { investigationEventId = incidentId, description = "Thermocouple failed", order = 0 });
            await this.CreateAsync("sidchartnode", new { investigationId, investigationItemId = incidentId, level = 0, order = 0 });
            await this.CreateAsync("sidchartnode", new { investigationId, investigationItemId = Guid.Parse(Text(data, "investigationEventDataId")), parentId = incidentId, level = 1, order = 0 });

            var page = this.RenderSidGrid(investigationId);

            page.WaitForAssertion(() => Assert.Contains("Thermocouple failed", page.Markup), Wait);
            Assert.Contains("Furnace overheated", page.Markup);
            // The chart layout offers nothing to drag, even though the investigation is the
            // signed-in user's own.
            Assert.Empty(page.FindAll("div[draggable]"));
        }

        [Fact]
        public async Task AnotherLeadsInvestigation_ShowsItsEventsWithNoAddingOrDragging()
        {
            await this.SignInAsync();
            // The N format gives 32 hex digits without dashes, so each run gets a fresh address;
            // the user is given an empty permission set.
            var lead = await this.CreateUserAsync("Ivy", "Lane", $"ivy.{Guid.NewGuid():N}@comet.local", new Comet.Common.Permissions.PermissionSet());
            // Another user is made the lead, so the signed-in user only views this investigation.
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Ladder fall", lead: lead.Fullname);
            await this.CreateEventAsync(investigationId, "Ladder slipped", 0);
            var page = this.RenderSidGrid(investigationId);

            page.WaitForAssertion(() => Assert.Contains("Ladder slipped", page.Markup), Wait);
            // Both dragging and adding are withheld, while the event itself still shows.
            Assert.Empty(page.FindAll("div[draggable]"));
            Assert.DoesNotContain(page.FindAll("button"), b => b.TextContent.Trim() == "Add new");
        }

        [Fact]
        public async Task DraggingSupportingDataOntoAnotherEvent_MovesItUnderThatEvent()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Trench collapse");
            var first = await this.CreateEventAsync(investigationId, "Digging started", 0);
            var second = await this.CreateEventAsync(investigationId, "Wall collapsed", 1);
            var data = await this.CreateAsync("investigationeventdata", new { investigationEventId = first, description = "No shoring used", order = 0 });
            var page = this.RenderSidGrid(investigationId);

            // The only draggable tile inside a data column is the single seeded supporting data.
            page.WaitForAssertion(() => page.Find(".event-data-column > div[draggable]"), Wait);
            await page.Find(".event-data-column > div[draggable]").DragStartAsync();
            // The drop target's id is "&" followed by the event id; an attribute selector is used
            // because "&" cannot stand unescaped in an #id selector.
            await page.Find($"[id='&{second}']").DropAsync();

            // The data keeps its own id, while its investigationEventId changes from the first
            // event to the second.
            await this.WaitForApiAsync("investigationeventdata", datas => datas.Any(d =>
                Text(d, "investigationEventDataId") == Text(data, "investigationEventDataId") && Text(d, "investigationEventId") == second.ToString()));
            // The text must also appear inside the second event's column, not merely in the API.
            page.WaitForAssertion(() => Assert.Contains("No shoring used", page.Find($"[id='&{second}']").TextContent), Wait);
        }

        /// <summary>
        /// This finds the event by id and reads its "order" node; the int? cast yields null when no
        /// event matches.
        /// </summary>
        private static int? Order(List<JsonObject> events, Guid eventId) =>
            (int?)events.FirstOrDefault(e => Text(e, "investigationEventId") == eventId.ToString())?["order"];

        /// <summary>
        /// A new host is rendered on every call and replaces Host, so the dialog helpers always
        /// read the one beside this grid.
        /// </summary>
        private IRenderedComponent<SidGrid> RenderSidGrid(Guid investigationId)
        {
            this.Host = this.Render<ModalDialogHost>();
            return this.Render<SidGrid>(p => p.Add(c => c.InvestigationId, investigationId));
        }

        /// <summary>Opens the event tile's menu and picks the item of the given id.</summary>
        private void ChooseFromTileMenu(IRenderedComponent<SidGrid> page, string itemId, string within = "")
        {
            // The within prefix is joined directly onto the selector, so it must end in a space;
            // when it is empty, the whole page is searched.
            page.WaitForAssertion(() => page.Find($"{within}button.e-contextmenu-toggle"), Wait);
            page.Find($"{within}button.e-contextmenu-toggle").Click();
            // The menu items exist only once the toggle is clicked; each li's id is the item id
            // passed in, such as "edit" or "insertleft".
            page.WaitForAssertion(() => page.Find($"li#{itemId}"), Wait);
            page.Find($"li#{itemId}").Click();
        }
    }
}
