/*
 * Exercises the categories page: adding with a required name, renaming, soft deletion and the
 * search box. Each result is checked against the API's category resource and the rendered markup.
 * Records made through CreateAsync before rendering give the page known rows to act on.
 */
using Bunit;
using Xunit;
using Comet.Tests.Infrastructure;
using CategoriesPage = Comet.Application.Administration.Categories.Categories;

namespace Comet.Tests.Administration
{
    /// <summary>
    /// /admin/categories: the category list with its add, edit and delete dialogs and its search.
    /// </summary>
    public class CategoriesTests : AdminPageTests
    {
        public CategoriesTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Add_RequiresTheName_ThenCreatesTheCategory()
        {
            var page = this.RenderPage<CategoriesPage>();

            ClickInPage(page, "Create Category");
            this.WaitForDialogText("Add Category");
            this.ClickInDialog("Save");
            // An empty save must show the required-name message and keep the dialog open, which
            // the next DialogInput call depends on.
            this.WaitForDialogText("The Name field is required.");

            this.DialogInput("Name").Change("Electrical");
            this.ClickInDialog("Save");

            this.WaitForDialogsClosed();
            // The created category must reach the API before the list is expected to show it.
            await this.WaitForApiAsync("category", categories => categories.Any(c => Text(c, "name") == "Electrical"));
            page.WaitForAssertion(() => Assert.Contains("Electrical", page.Markup), Wait);
        }

        [Fact]
        public async Task Edit_SavesTheChangedName()
        {
            var category = await this.CreateAsync("category", new { name = "Lifting" });
            var page = this.RenderPage<CategoriesPage>();

            ClickInRow(page, "Lifting", "Edit");
            this.WaitForDialogText("Edit Category");
            this.DialogInput("Name", "Lifting").Change("Lifting operations");
            this.ClickInDialog("Save");

            // Comparing ids proves the rename updated the category created above instead of adding
            // another one.
            await this.WaitForApiAsync("category", categories => categories.Any(c => Text(c, "categoryId") == Text(category, "categoryId") && Text(c, "name") == "Lifting operations"));
        }

        [Fact]
        public async Task Delete_AsksFirst_ThenTakesTheCategoryOffTheList()
        {
            var category = await this.CreateAsync("category", new { name = "Obsolete category" });
            var page = this.RenderPage<CategoriesPage>();

            ClickInRow(page, "Obsolete category", "Delete");
            this.ClickInDialog("Yes");

            // Categories are deleted softly: the record stays, marked deleted, and leaves the list.
            await this.WaitForApiAsync("category?includeDeleted=true", categories => categories.Any(c => Text(c, "categoryId") == Text(category, "categoryId") && Text(c, "deleted") == "true"));
            // The page must drop the row even though the API still holds the record.
            page.WaitForAssertion(() => Assert.DoesNotContain("Obsolete category", page.Markup), Wait);
        }

        [Fact]
        public async Task Search_ShowsOnlyTheMatchingCategories()
        {
            await this.CreateAsync("category", new { name = "Scaffolding" });
            await this.CreateAsync("category", new { name = "Confined space" });
            var page = this.RenderPage<CategoriesPage>();
            // Waiting for the second category ensures both rows are present before filtering, so
            // its later absence comes from the search and not from a slow load.
            page.WaitForAssertion(() => Assert.Contains("Confined space", page.Markup), Wait);

            // Scaff matches Scaffolding but not Confined space, so exactly one of the two rows may
            // stay.
            page.Find("input[placeholder='Search']").Change("Scaff");

            page.WaitForAssertion(() =>
            {
                Assert.Contains("Scaffolding", page.Markup);
                Assert.DoesNotContain("Confined space", page.Markup);
            }, Wait);
        }
    }
}
