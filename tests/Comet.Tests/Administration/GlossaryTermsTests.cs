/*
 * Tests the glossary page: adding a term with both fields required, changing a description, and
 * deleting after Yes. Each result is checked through the glossary term resource. The two dialog
 * inputs are taken by position from DialogInputs rather than by label.
 */
using Bunit;
using Xunit;
using Comet.Tests.Infrastructure;
using GlossaryTermsPage = Comet.Application.Administration.GlossaryTerms.GlossaryTerms;

namespace Comet.Tests.Administration
{
    /// <summary>
    /// /admin/glossaryterms: the glossary with its add, edit and delete dialogs.
    /// </summary>
    public class GlossaryTermsTests : AdminPageTests
    {
        public GlossaryTermsTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Add_RequiresTermAndDescription_ThenCreatesTheTerm()
        {
            var page = this.RenderPage<GlossaryTermsPage>();

            ClickInPage(page, "Create Glossary Term");
            this.ClickInDialog("Save");
            this.WaitForDialogText("The Term field is required.");
            // Both required messages must show together after one empty save.
            this.WaitForDialogText("The Description field is required.");

            // Term is the first of the two dialog inputs and Description the second.
            var inputs = this.DialogInputs(2);
            inputs[0].Change("SIF");
            // The inputs are fetched again after the first change, since a re-render can replace
            // the elements held from before.
            this.DialogInputs(2)[1].Change("Serious injury or fatality");
            this.ClickInDialog("Save");

            this.WaitForDialogsClosed();
            await this.WaitForApiAsync("glossaryterm", terms => terms.Any(t => Text(t, "term") == "SIF" && Text(t, "description") == "Serious injury or fatality"));
            page.WaitForAssertion(() => Assert.Contains("Serious injury or fatality", page.Markup), Wait);
        }

        [Fact]
        public async Task Edit_SavesTheChangedDescription()
        {
            var term = await this.CreateAsync("glossaryterm", new { term = "LTI", description = "Lost time" });
            var page = this.RenderPage<GlossaryTermsPage>();

            ClickInRow(page, "LTI", "Edit");
            this.WaitForDialogText("Edit Glossary Term");
            // Waits for the loaded description before typing, so the change is not overwritten
            // when the record arrives.
            this.Dialogs.WaitForAssertion(() => Assert.Equal("Lost time", this.DialogInputs(2)[1].GetAttribute("value")), Wait);
            this.DialogInputs(2)[1].Change("Lost time injury");
            this.ClickInDialog("Save");

            // Matching the created id proves the existing term was changed rather than a new one
            // added.
            await this.WaitForApiAsync("glossaryterm", terms => terms.Any(t => Text(t, "glossaryTermId") == Text(term, "glossaryTermId") && Text(t, "description") == "Lost time injury"));
        }

        [Fact]
        public async Task Delete_AsksFirst_ThenRemovesTheTerm()
        {
            var term = await this.CreateAsync("glossaryterm", new { term = "PPE", description = "Protective equipment" });
            var page = this.RenderPage<GlossaryTermsPage>();

            ClickInRow(page, "PPE", "Delete");
            // The delete needs only the Yes click; the API check below shows it took effect.
            this.ClickInDialog("Yes");

            await this.WaitForApiAsync("glossaryterm", terms => terms.All(t => Text(t, "glossaryTermId") != Text(term, "glossaryTermId")));
        }
    }
}
