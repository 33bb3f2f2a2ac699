/*
 * Tests the hazards page: adding a hazard with required incident types and name, renaming,
 * searching, and deletion that only happens after Yes. Incident types are picked in a multiselect
 * and stored as short codes, while the list shows their display names in the first column.
 */
using Bunit;
using Xunit;
using Comet.Application.Administration.Hazards;
using Comet.Tests.Infrastructure;

namespace Comet.Tests.Administration
{
    /// <summary>
    /// /admin/hazards: the hazard list with its add, edit and delete dialogs.
    /// </summary>
    public class HazardsTests : AdminPageTests
    {
        public HazardsTests(ApiServer api) : base(api)
        {
        }

        /// <summary>
        /// The hazard is listed with the incident types picked, in the Incident type column.
        /// </summary>
        [Fact]
        public async Task Add_RequiresTheFields_ThenCreatesTheHazardWithItsIncidentTypes()
        {
            var page = this.RenderPage<Hazards>();

            ClickInPage(page, "Create hazard");
            this.ClickInDialog("Save");
            // An empty save must show the required message and keep the dialog open.
            this.WaitForDialogText("This field is required");

            Pick(this.Dialogs, "Incident types*", "Safety");
            // The list stays open after a pick: the second is picked in it, and taken on leaving the list.
            this.Dialogs.FindAll(".e-multiselect li.e-list-item").First(li => li.TextContent.Trim() == "Environmental").Click();
            this.Dialogs.Find(".e-multiselect").FocusOut();
            this.DialogInput("Hazard name*").Change("Falling objects");
            this.ClickInDialog("Save");

            this.WaitForDialogsClosed();
            // The picks are stored comma-joined in the order made, so Safety then Environmental
            // gives SAF,ENV.
            await this.WaitForApiAsync("hazard", hazards => hazards.Any(h => Text(h, "name") == "Falling objects" && Text(h, "type") == "SAF,ENV"));
            // The first cell of the hazard's row must hold the display names, joined by a comma
            // and a space in the same order.
            page.WaitForAssertion(() => Assert.Equal("Safety, Environmental", page.FindAll("tr").First(r => r.TextContent.Contains("Falling objects")).QuerySelector("td").TextContent.Trim()), Wait);
        }

        [Fact]
        public async Task Edit_SavesTheChangedName()
        {
            // Seeded hazards carry an incident type code, in the same form the add test finds
            // stored.
            var hazard = await this.CreateAsync("hazard", new { name = "Slips", incidentTypes = new[] { "SAF" } });
            var page = this.RenderPage<Hazards>();

            ClickInRow(page, "Slips", "Edit");
            this.DialogInput("Hazard name*", "Slips").Change("Slips and trips");
            this.ClickInDialog("Save");

            await this.WaitForApiAsync("hazard", hazards => hazards.Any(h => Text(h, "hazardId") == Text(hazard, "hazardId") && Text(h, "name") == "Slips and trips"));
        }

        [Fact]
        public async Task Search_ShowsOnlyTheMatchingHazards()
        {
            await this.CreateAsync("hazard", new { name = "Working at height", incidentTypes = new[] { "SAF" } });
            await this.CreateAsync("hazard", new { name = "Chemical spill", incidentTypes = new[] { "ENV" } });
            var page = this.RenderPage<Hazards>();
            page.WaitForAssertion(() => Assert.Contains("Chemical spill", page.Markup), Wait);

            // height matches Working at height but not Chemical spill, so only one row may stay.
            page.Find("input[placeholder='Search']").Change("height");

            page.WaitForAssertion(() =>
            {
                Assert.Contains("Working at height", page.Markup);
                Assert.DoesNotContain("Chemical spill", page.Markup);
            }, Wait);
        }

        [Fact]
        public async Task Delete_RemovesTheHazardOnlyAfterYes()
        {
            var hazard = await this.CreateAsync("hazard", new { name = "Noise", incidentTypes = new[] { "SAF" } });
            var page = this.RenderPage<Hazards>();

            ClickInRow(page, "Noise", "Delete");
            // Answering No must close the dialog and leave the hazard stored, which the API check
            // confirms at once.
            this.ClickInDialog("No");
            this.WaitForDialogsClosed();
            Assert.Contains(await this.ListAsync("hazard"), h => Text(h, "hazardId") == Text(hazard, "hazardId"));

            // The same row's Delete is clicked again, this time confirmed with Yes.
            ClickInRow(page, "Noise", "Delete");
            this.ClickInDialog("Yes");

            await this.WaitForApiAsync("hazard", hazards => hazards.All(h => Text(h, "hazardId") != Text(hazard, "hazardId")));
            // The row must leave the page once the API no longer lists the hazard.
            page.WaitForAssertion(() => Assert.DoesNotContain("Noise", page.Markup), Wait);
        }
    }
}
