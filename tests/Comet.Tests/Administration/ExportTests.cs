/*
 * Runs the toolbar Export on each administration list page and checks that the grid's JavaScript
 * saveFile call receives an Excel workbook name and content type. The Syncfusion grid module is
 * mocked through bUnit's JSInterop, so the save is captured instead of performed. Pages given a
 * resource get one seeded record before rendering.
 */
using Bunit;
using Xunit;
using Comet.Tests.Infrastructure;
using Microsoft.AspNetCore.Components;

namespace Comet.Tests.Administration
{
    /// <summary>
    /// The Excel export that the administration lists offer on their toolbar.
    /// </summary>
    public class ExportTests : AdminPageTests
    {
        public ExportTests(ApiServer api) : base(api)
        {
        }

        /// <summary>
        /// Rows with a resource and property seed one record named Listed record; the rest are
        /// exported as they render.
        /// </summary>
        [Theory]
        [InlineData(typeof(Comet.Application.Administration.Barriers.Barriers))]
        [InlineData(typeof(Comet.Application.Administration.Categories.Categories))]
        [InlineData(typeof(Comet.Application.Administration.Documents.Documents))]
        [InlineData(typeof(Comet.Application.Administration.GlossaryTerms.GlossaryTerms))]
        [InlineData(typeof(Comet.Application.Administration.Groups.Groups))]
        [InlineData(typeof(Comet.Application.Administration.Hazards.Hazards), "hazard", "name")]
        [InlineData(typeof(Comet.Application.Administration.Users.Users))]
        [InlineData(typeof(Comet.Application.Investigation.InvestigationUserRole.InvestigationUserRoles), "investigationuserrole", "roleName")]
        [InlineData(typeof(Comet.Application.Pages.Admin.Changes))]
        [InlineData(typeof(Comet.Application.Pages.Admin.Tags))]
        [InlineData(typeof(Comet.Reliability.Consequences.Consequences), "consequence", "name")]
        public async Task Export_SavesTheListAsAnExcelWorkbook(Type pageType, string resource = null, string nameProperty = null)
        {
            if (resource != null)
            {
                // A dictionary lets each resource use its own name property, such as roleName for
                // user roles.
                await this.CreateAsync(resource, new Dictionary<string, string> { [nameProperty] = "Listed record" });
            }

            // The module path must match the one the grid imports, or the saveFile call would not
            // be captured.
            var module = this.JSInterop.SetupModule("./_content/Syncfusion.Blazor/sf-grid.js");
            module.SetupVoid("saveFile", _ => true).SetVoidResult();
            // Renders the page from its runtime type through a render fragment, since the type
            // only arrives as a Theory argument.
            var page = this.Render(builder =>
            {
                builder.OpenComponent(0, pageType);
                builder.CloseComponent();
            });

            // Pages given a resource hand their grid to the view model only once the list has loaded
            // (OnParametersSet runs after the load), so Export is clicked once the record shows.
            if (resource != null)
            {
                page.WaitForAssertion(() => Assert.Contains("Listed record", page.Markup), Wait);
            }

            ClickInPage(page, "Export");

            page.WaitForAssertion(() =>
            {
                // The first argument is the file name and the third the content type; the second
                // is not checked.
                var saved = module.Invocations["saveFile"].First();
                Assert.StartsWith("COMETRootApp_", saved.Arguments[0].ToString());
                Assert.EndsWith(".xlsx", saved.Arguments[0].ToString());
                Assert.Equal("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", saved.Arguments[2]);
            }, Wait);
        }
    }
}
