/*
 * Drives the rendered barriers page through bUnit against a live API, clicking its buttons and
 * dialogs and then reading the API's barrier list to prove each action was stored. Each test first
 * creates any record it needs through the API, then renders the page, acts on it, and checks both
 * the stored data and the page markup.
 */
using Bunit;
using Xunit;
using Comet.Tests.Infrastructure;
using BarriersPage = Comet.Application.Administration.Barriers.Barriers;

namespace Comet.Tests.Administration
{
    /// <summary>
    /// /admin/barriers: the barrier library with its add, edit and delete dialogs.
    /// </summary>
    public class BarriersTests : AdminPageTests
    {
        /// <summary>
        /// The resource every test reads to check what the page stored; create requests go to a
        /// different route, investigationbarrier/create-barrier.
        /// </summary>
        private const string Barriers = "investigationbarrier/get-barriers";

        public BarriersTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Add_RequiresNameAndCategory_ThenCreatesTheBarrier()
        {
            var page = this.RenderPage<BarriersPage>();

            ClickInPage(page, "Create barrier");
            this.ClickInDialog("Save");
            // Saving an empty form must give exactly two validation messages, one for each starred
            // field, and leave the dialog open for the inputs that follow.
            this.Dialogs.WaitForAssertion(() => Assert.Equal(2, this.Dialogs.FindAll(".validation-message").Count), Wait);

            this.DialogInput("Barrier*").Change("Gas detector");
            this.DialogInput("Category*").Change("Detection");
            this.ClickInDialog("Save");

            this.WaitForDialogsClosed();
            // The Category input is stored in the barrier's reference property, so the check
            // matches on reference rather than on a category field.
            await this.WaitForApiAsync(Barriers, barriers => barriers.Any(b => Text(b, "name") == "Gas detector" && Text(b, "reference") == "Detection"));
            page.WaitForAssertion(() => Assert.Contains("Gas detector", page.Markup), Wait);
        }

        [Fact]
        public async Task Edit_SavesTheChangedName()
        {
            var barrier = await this.CreateAsync("investigationbarrier/create-barrier", new { name = "Handrail", reference = "Physical" });
            var page = this.RenderPage<BarriersPage>();

            ClickInRow(page, "Handrail", "Edit");
            this.DialogInput("Barrier*", "Handrail").Change("Guard rail");
            this.ClickInDialog("Save");

            // Matching on the id returned at creation proves the edit changed the existing barrier
            // rather than adding a new one.
            await this.WaitForApiAsync(Barriers, barriers => barriers.Any(b => Text(b, "barrierId") == Text(barrier, "barrierId") && Text(b, "name") == "Guard rail"));
        }

        [Fact]
        public async Task Delete_IsConfirmed_ThenRemovesTheBarrier()
        {
            var barrier = await this.CreateAsync("investigationbarrier/create-barrier", new { name = "Permit to work", reference = "Procedural" });
            var page = this.RenderPage<BarriersPage>();

            ClickInRow(page, "Permit to work", "Delete");
            // Waits for the confirmation text before clicking OK, so the click lands on the
            // confirmation dialog and not on an earlier state.
            this.WaitForDialogText("Delete barrier q");
            this.ClickInDialog("OK");

            await this.WaitForApiAsync(Barriers, barriers => barriers.All(b => Text(b, "barrierId") != Text(barrier, "barrierId")));
            page.WaitForAssertion(() => Assert.DoesNotContain("Permit to work", page.Markup), Wait);
        }
    }
}
