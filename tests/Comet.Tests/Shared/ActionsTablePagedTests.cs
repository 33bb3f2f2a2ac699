using Bunit;
using Xunit;
using Comet.Services.Interface;
using Comet.Shared.Components.ActionsTablePaged;
using Comet.Tests.Infrastructure;
using Microsoft.Extensions.DependencyInjection;

namespace Comet.Tests.Shared
{
    /// <summary>
    /// The dashboard's paged action table: nine actions a page, read page by page from the API.
    /// </summary>
    public class ActionsTablePagedTests : SharedTests
    {
        public ActionsTablePagedTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Table_ListsNineActionsAPage_AndPagesOn()
        {
            // Added as the preventive action dialog adds them, to an investigation's root cause.
            var (investigationId, rootCauseId) = (Guid.NewGuid(), Guid.NewGuid());
            for (int i = 1; i <= 10; i++)
            {
                await this.Services.GetRequiredService<IInvestigationActionUiService>().AddAction(investigationId, $"Fix guard {i:00}", rootCauseId);
            }

            var table = this.Render<ActionsTablePaged>();

            table.WaitForAssertion(() =>
            {
                Assert.Equal(9, table.FindAll("a.actions-tracker").Count);
                Assert.Contains("Fix guard 01", table.Markup);
                Assert.DoesNotContain("Fix guard 10", table.Markup);
            }, Wait);

            await ActAsync(table, "button.e-nextpage", _ => true, b => b.Click());

            table.WaitForAssertion(() =>
            {
                Assert.Single(table.FindAll("a.actions-tracker"));
                Assert.Contains("Fix guard 10", table.Markup);
            }, Wait);
        }
    }
}
