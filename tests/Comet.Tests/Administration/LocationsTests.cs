/*
 * Tests the locations tree page against the API. Each test creates its locations through the API
 * and renders the page. A node is chosen by ticking the checkbox under its li, which is found by
 * data-uid, the attribute holding the location id. A toolbar button then opens the dialog for the
 * action. After confirming, each test polls the location endpoint until the change is stored, and
 * waits for the tree to redraw where the view matters. Archiving and deleting are tried on a
 * parent with one child, so both are seen to change.
 */
using Bunit;
using Xunit;
using Comet.Tests.Infrastructure;
using LocationsPage = Comet.Application.Administration.Locations.Locations;

namespace Comet.Tests.Administration
{
    /// <summary>
    /// /admin/locations: the location tree, adding, editing, moving, archiving and deleting a location.
    /// </summary>
    public class LocationsTests : AdminPageTests
    {
        public LocationsTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task TheTree_NestsTheLocations_AndAChosenLocationMovesToANewParent()
        {
            var plant = await this.CreateAsync("location", new { name = "Plant" });
            // Unit 1 is created with Plant's id as its parent, so it starts nested under Plant.
            // Yard is a separate root used as the new parent.
            var unit = await this.CreateAsync("location", new { name = "Unit 1", parentLocationId = Text(plant, "locationId") });
            var yard = await this.CreateAsync("location", new { name = "Yard" });
            var page = this.RenderPage<LocationsPage>();

            // Unit 1 shows only under Plant, once Plant is opened.
            page.WaitForAssertion(() => page.Find($"li[data-uid='{Text(plant, "locationId")}'] span.e-icon-expandable").Click(), Wait);
            // The selector nests the child's li inside the parent's, so it matches only when Unit
            // 1 is drawn beneath Plant.
            page.WaitForAssertion(() => Assert.Contains("Unit 1", page.Find($"li[data-uid='{Text(plant, "locationId")}'] li[data-uid='{Text(unit, "locationId")}']").TextContent), Wait);

            // Ticking a node's checkbox is how a location is chosen before a toolbar button acts
            // on it.
            page.Find($"li[data-uid='{Text(unit, "locationId")}'] input[type=checkbox]").Change(true);
            ClickInPage(page, "Change Location Parent");
            // The dropdown is clicked inside a wait because the dialog renders only after the
            // button click.
            this.Dialogs.WaitForAssertion(() => this.Dialogs.Find(".e-dialog [role=combobox]").Click(), Wait);
            this.Dialogs.FindAll(".e-dialog li.e-list-item").First(li => li.TextContent.Trim() == "Yard").Click();
            this.ClickInDialog("Save");

            // The name is checked as well, so the move is seen to keep the location's other
            // fields.
            await this.WaitForApiAsync("location", locations => locations.Any(l =>
                Text(l, "locationId") == Text(unit, "locationId") && Text(l, "parentLocationId") == Text(yard, "locationId") && Text(l, "name") == "Unit 1"));
            // Yard shows an expand icon only once it has a child, which shows the tree redrew with
            // Unit 1 moved under it.
            page.WaitForAssertion(() => Assert.NotNull(page.Find($"li[data-uid='{Text(yard, "locationId")}'] span.e-icon-expandable")), Wait);
        }

        [Fact]
        public async Task Add_RequiresTheName_ThenCreatesTheLocation()
        {
            var page = this.RenderPage<LocationsPage>();

            ClickInPage(page, "Create Location");
            this.WaitForDialogText("Add Location");
            // Saving with an empty name shows the validation message and keeps the dialog open.
            this.ClickInDialog("Save");
            this.WaitForDialogText("The Name field is required.");

            this.DialogInput("Name").Change("Depot");
            this.ClickInDialog("Save");

            this.WaitForDialogsClosed();
            // With no node chosen, the new location is expected at the root, stored with
            // parentLocationId null.
            await this.WaitForApiAsync("location", locations => locations.Any(l => Text(l, "name") == "Depot" && l["parentLocationId"] is null));
            page.WaitForAssertion(() => Assert.Contains("Depot", page.Markup), Wait);
        }

        [Fact]
        public async Task Edit_OfTheChosenLocation_SavesItsName()
        {
            var office = await this.CreateAsync("location", new { name = "Office" });
            var page = this.RenderPage<LocationsPage>();

            // Change is called inside the wait because the node does not exist until the tree has
            // loaded.
            page.WaitForAssertion(() => page.Find($"li[data-uid='{Text(office, "locationId")}'] input[type=checkbox]").Change(true), Wait);
            ClickInPage(page, "Edit Location");
            this.WaitForDialogText("Edit Location");
            this.DialogInput("Name", "Office").Change("Head office");
            this.ClickInDialog("Save");

            await this.WaitForApiAsync("location", locations => locations.Any(l => Text(l, "locationId") == Text(office, "locationId") && Text(l, "name") == "Head office"));
        }

        [Fact]
        public async Task Archive_OfTheChosenLocation_ArchivesItsSubLocationsToo_AndUnarchiveUndoesIt()
        {
            var mine = await this.CreateAsync("location", new { name = "Mine" });
            await this.CreateAsync("location", new { name = "Pit", parentLocationId = Text(mine, "locationId") });
            var page = this.RenderPage<LocationsPage>();

            page.WaitForAssertion(() => page.Find($"li[data-uid='{Text(mine, "locationId")}'] input[type=checkbox]").Change(true), Wait);
            ClickInPage(page, "Archive Location");
            this.WaitForDialogText("Are you sure you want to Archive location \"Mine\"?");
            this.ClickInDialog("Yes");

            // includeArchived=true is needed to see archived rows. The unarchive check below
            // relies on the plain list leaving them out.
            await this.WaitForApiAsync("location?includeArchived=true", locations => locations.Where(l => Text(l, "name") is "Mine" or "Pit").All(l => Text(l, "isArchived") == "true"));
            // An archived location stays in the tree, shown with the Archived suffix.
            page.WaitForAssertion(() => Assert.Contains("Mine (Archived)", page.Markup), Wait);
            // Mine is still the chosen node, so Unarchive acts on it without ticking again.
            ClickInPage(page, "Unarchive Location");
            this.ClickInDialog("Yes");

            // This reads the plain list, so both names reappearing there means both were
            // unarchived.
            await this.WaitForApiAsync("location", locations => locations.Count(l => Text(l, "name") is "Mine" or "Pit") == 2);
        }

        [Fact]
        public async Task Delete_OfTheChosenLocation_AsksFirst_ThenRemovesItWithItsSubLocations()
        {
            var shed = await this.CreateAsync("location", new { name = "Shed" });
            await this.CreateAsync("location", new { name = "Bench", parentLocationId = Text(shed, "locationId") });
            var page = this.RenderPage<LocationsPage>();

            page.WaitForAssertion(() => page.Find($"li[data-uid='{Text(shed, "locationId")}'] input[type=checkbox]").Change(true), Wait);
            ClickInPage(page, "Delete Location");
            this.WaitForDialogText("Are you sure you want to delete the location \"Shed\"?");
            this.ClickInDialog("Yes");

            // Only Shed was chosen, so Bench disappearing shows the delete took the child location
            // with it.
            await this.WaitForApiAsync("location", locations => locations.All(l => Text(l, "name") is not ("Shed" or "Bench")));
            page.WaitForAssertion(() => Assert.DoesNotContain("Shed", page.Markup), Wait);
        }
    }
}
