/*
 * Tests the consequences page: adding with a required name, renaming, and deletion after
 * confirmation, each checked through the consequence resource. The dialogs submit with buttons
 * labelled Add and Edit instead of Save.
 */
using Bunit;
using Xunit;
using Comet.Tests.Infrastructure;
using ConsequencesPage = Comet.Reliability.Consequences.Consequences;

namespace Comet.Tests.Administration
{
    /// <summary>
    /// /admin/consequences: the consequence list with its add, edit and delete dialogs.
    /// </summary>
    public class ConsequencesTests : AdminPageTests
    {
        public ConsequencesTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Add_RequiresTheName_ThenCreatesTheConsequence()
        {
            var page = this.RenderPage<ConsequencesPage>();

            ClickInPage(page, "Create consequence");
            this.ClickInDialog("Add");
            // An empty submit must show the required message and keep the dialog open for the name
            // that follows.
            this.WaitForDialogText("This field is required");

            this.DialogInput("Name").Change("Production loss");
            this.ClickInDialog("Add");

            // The dialog must close after a valid add before the API and the list are checked.
            this.WaitForDialogsClosed();
            await this.WaitForApiAsync("consequence", consequences => consequences.Any(c => Text(c, "name") == "Production loss"));
            page.WaitForAssertion(() => Assert.Contains("Production loss", page.Markup), Wait);
        }

        [Fact]
        public async Task Edit_SavesTheChangedName()
        {
            var consequence = await this.CreateAsync("consequence", new { name = "Injury" });
            var page = this.RenderPage<ConsequencesPage>();

            ClickInRow(page, "Injury", "Edit");
            // The dialog fills its form from the API; typing before that would be overwritten.
            this.Dialogs.WaitForAssertion(() => Assert.Equal("Injury", this.DialogInput("Name").GetAttribute("value")), Wait);
            this.DialogInput("Name", "Injury").Change("Minor injury");
            // The edit dialog's submit button is labelled Edit, not Save.
            this.ClickInDialog("Edit");

            // Matching the created id proves the existing consequence was renamed rather than a
            // new one added.
            await this.WaitForApiAsync("consequence", consequences => consequences.Any(c => Text(c, "consequenceId") == Text(consequence, "consequenceId") && Text(c, "name") == "Minor injury"));
        }

        [Fact]
        public async Task Delete_AsksFirst_ThenRemovesTheConsequence()
        {
            var consequence = await this.CreateAsync("consequence", new { name = "Spill" });
            var page = this.RenderPage<ConsequencesPage>();

            ClickInRow(page, "Spill", "Delete");
            // The confirmation names the consequence, so the Yes click is tied to the row chosen.
            this.WaitForDialogText("Delete consequence Spill?");
            this.ClickInDialog("Yes");

            await this.WaitForApiAsync("consequence", consequences => consequences.All(c => Text(c, "consequenceId") != Text(consequence, "consequenceId")));
        }
    }
}
