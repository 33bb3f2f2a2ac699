/*
 * Checks four audit lookup pages that share one flow, run by a single generic helper. The flow
 * opens the create dialog, saves a name, renames it and deletes it, confirming each step in the
 * API's stored records and on the page. The theory maps each route to the page type, the create
 * button's text, the dialog field's placeholder, the API resource and the UI service's observable
 * list, which the helper awaits before it acts. A separate test seeds a type marked as assigned
 * and checks that its delete button is disabled, with a tooltip saying why.
 */
using System.Reactive.Linq;
using Bunit;
using Comet.Application.Assured.Admin.AuditAssuranceTypes;
using Comet.Application.Assured.Admin.AuditCriteria;
using Comet.Application.Assured.Admin.AuditFindingTypes;
using Comet.Application.Assured.Admin.AuditFunctions;
using Comet.Services.Interface;
using Comet.Tests.Administration;
using Comet.Tests.Infrastructure;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace Comet.Tests.Assured.Admin
{
    /// <summary>
    /// /admin/audittypes, /admin/auditcriteria, /admin/auditfindingtype and /admin/auditfunctions:
    /// a named entry added, renamed and deleted through the page's dialogs.
    /// </summary>
    public class AuditListsTests : AdminPageTests
    {
        public AuditListsTests(ApiServer api) : base(api)
        {
        }

        /// <summary>
        /// The route only selects the arguments. The resource names differ from the routes:
        /// audittypes is stored under audittype and auditfunctions under auditfunction. The last
        /// case takes any route the others do not name.
        /// </summary>
        [Theory]
        [InlineData("audittypes")]
        [InlineData("auditcriteria")]
        [InlineData("auditfindingtype")]
        [InlineData("auditfunctions")]
        public Task Add_Rename_Delete_ChangeTheEntryInTheApi(string route) => route switch
        {
            "audittypes" => this.AddRenameDeleteAsync<AuditAssuranceTypes>("Create Assurance Type", "Assurance Type Name", "audittype", this.Services.GetRequiredService<IAuditTypeUiService>().AssuranceTypes),
            "auditcriteria" => this.AddRenameDeleteAsync<AuditCriteria>("Create Criteria", "Audit Criteria Name", "auditcriteria", this.Services.GetRequiredService<IAuditCriteriaUiService>().AuditCriterias),
            "auditfindingtype" => this.AddRenameDeleteAsync<AuditFindingTypes>("Create Finding Type", "Finding Type", "auditfindingtype", this.Services.GetRequiredService<IAuditFindingTypeUiService>().FindingTypes),
            _ => this.AddRenameDeleteAsync<AuditFunctions>("Create Function", "Function Name", "auditfunction", this.Services.GetRequiredService<IAuditFunctionsUiService>().AuditFunctions),
        };

        [Fact]
        public void AssuranceTypeOfAnAudit_CannotBeDeleted()
        {
            // Whether a type is allocated to an audit is worked out by the server.
            this.Seed("audittype", new { auditTypeId = Guid.NewGuid(), name = "Statutory", assigned = true });
            var page = this.RenderPage<AuditAssuranceTypes>();

            page.WaitForAssertion(() =>
            {
                // The Delete button in the Statutory row; Single fails if that row or its button
                // appears more than once.
                var delete = page.FindAll("tr").Single(r => r.TextContent.Contains("Statutory")).QuerySelectorAll("button").Single(b => b.TextContent.Trim() == "Delete");
                Assert.True(delete.HasAttribute("disabled"));
                Assert.Equal("This Assurance Type is allocated to an Audit and cannot be deleted.", delete.GetAttribute("title"));
            }, Wait);
        }

        /// <summary>
        /// TPage is the page under test, resource is the API list that is read back, and list is
        /// the UI service's stream that must emit before any click.
        /// </summary>
        private async Task AddRenameDeleteAsync<TPage>(string create, string placeholder, string resource, IObservable<object> list) where TPage : IComponent
        {
            var page = this.RenderPage<TPage>();
            // The page's list, once loaded (an empty list looks the same before); a load answered after the add would drop the entry.
            await list.FirstAsync().Timeout(Wait);

            // The entry must be stored by the API before the dialog is expected to close.
            ClickInPage(page, create);
            this.DialogInput(placeholder).Change("Offshore");
            this.ClickInDialog("Save");
            await this.WaitForApiAsync(resource, entries => entries.Any(e => Text(e, "name") == "Offshore"));
            this.WaitForDialogsClosed();

            ClickInRow(page, "Offshore", "Edit");
            // The field is found by its placeholder and the text Offshore, so the rename edits the
            // entry that was loaded.
            this.DialogInput(placeholder, "Offshore").Change("Onshore");
            this.ClickInDialog("Save");
            // The rename must replace the old name rather than add a second entry.
            await this.WaitForApiAsync(resource, entries => entries.Any(e => Text(e, "name") == "Onshore") && entries.All(e => Text(e, "name") != "Offshore"));
            this.WaitForDialogsClosed();

            ClickInRow(page, "Onshore", "Delete");
            this.ClickInDialog("Yes");
            await this.WaitForApiAsync(resource, entries => entries.All(e => Text(e, "name") != "Onshore"));
            // Once the entry is gone from the API, its row must also leave the page.
            page.WaitForAssertion(() => Assert.DoesNotContain("Onshore", page.Markup), Wait);
        }
    }
}
