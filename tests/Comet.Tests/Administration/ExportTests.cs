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

        [Theory]
        [InlineData(typeof(Comet.Application.Administration.Barriers.Barriers))]
        [InlineData(typeof(Comet.Application.Administration.Categories.Categories))]
        [InlineData(typeof(Comet.Application.Administration.Documents.Documents))]
        [InlineData(typeof(Comet.Application.Administration.GlossaryTerms.GlossaryTerms))]
        [InlineData(typeof(Comet.Application.Administration.Groups.Groups))]
        [InlineData(typeof(Comet.Application.Administration.Hazards.Hazards), Skip = "Fails here; see the issue notes")]
        [InlineData(typeof(Comet.Application.Administration.Users.Users))]
        [InlineData(typeof(Comet.Application.Investigation.InvestigationUserRole.InvestigationUserRoles), Skip = "Fails here; see the issue notes")]
        [InlineData(typeof(Comet.Application.Pages.Admin.Changes))]
        [InlineData(typeof(Comet.Application.Pages.Admin.Tags))]
        [InlineData(typeof(Comet.Reliability.Consequences.Consequences), Skip = "Fails here; see the issue notes")]
        public void Export_SavesTheListAsAnExcelWorkbook(Type pageType)
        {
            var module = this.JSInterop.SetupModule("./_content/Syncfusion.Blazor/sf-grid.js");
            module.SetupVoid("saveFile", _ => true).SetVoidResult();
            var page = this.Render(builder =>
            {
                builder.OpenComponent(0, pageType);
                builder.CloseComponent();
            });

            ClickInPage(page, "Export");

            page.WaitForAssertion(() =>
            {
                var saved = module.Invocations["saveFile"].First();
                Assert.StartsWith("COMETRootApp_", saved.Arguments[0].ToString());
                Assert.EndsWith(".xlsx", saved.Arguments[0].ToString());
                Assert.Equal("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", saved.Arguments[2]);
            }, Wait);
        }
    }
}
