/*
 * Renders an action table beside a dialog host, clicks the action's link and checks what the host
 * then shows. The unpaged table is handed its row directly, carrying the id of an action created
 * through the API. The paged table loads an action added through the UI service.
 */
using Bunit;
using Xunit;
using Comet.DialogSystem;
using Comet.Model.Action;
using Comet.Services.Interface;
using Comet.Shared.Components.ActionsTable;
using Comet.Shared.Components.ActionsTablePaged;
using Comet.Tests.Infrastructure;
using Microsoft.Extensions.DependencyInjection;

namespace Comet.Tests.Shared
{
    /// <summary>
    /// The action tables (the audit dashboard's, given its rows, and the dashboard's paged one):
    /// an action opens in the action dialog, read-only once completed.
    /// </summary>
    public class ActionsTableTests : SharedTests
    {
        public ActionsTableTests(ApiServer api) : base(api)
        {
        }

        [Theory]
        [InlineData("OPE", true)]
        [InlineData("CMP", false)]
        public async Task Action_OpensInItsDialog_ReadOnlyOnceCompleted(string status, bool editable)
        {
            await this.SignInAsync();
            // The action is stored with the case's status, and its generated id is read back so
            // the row refers to a real record.
            var action = await this.CreateAsync("actionentity", new { name = "Fence the pit", status, dueDate = DateTime.Today.AddDays(7) });
            var dialogs = this.Render<ModalDialogHost>();
            var table = this.Render<ActionsTable>(p => p.Add(t => t.Actions, new List<ActionTableRowModel>
            {
                new() { ActionEntityId = Guid.Parse(Text(action, "actionEntityId")), Name = "Fence the pit", Status = status, InvestigationName = "Pit collapse" },
            }));

            await ActAsync(table, "a.actions-tracker", a => a.TextContent.Trim() == "Fence the pit", a => a.Click());

            dialogs.WaitForAssertion(() =>
            {
                Assert.Contains("Fence the pit", dialogs.Markup);
                // An editable dialog carries the name in an input's value. A completed one shows
                // the name only as text, so no input holds it.
                Assert.Equal(editable, dialogs.FindAll("input").Any(i => i.GetAttribute("value") == "Fence the pit"));
            }, Wait);
            // After Close, the name must be gone from the host's markup.
            await ClickAsync(dialogs, "Close");
            dialogs.WaitForAssertion(() => Assert.DoesNotContain("Fence the pit", dialogs.Markup), Wait);
        }

        [Fact]
        public async Task PagedTable_OpensAnActionInTheActionDialog()
        {
            await this.SignInAsync();
            // Both ids are fresh GUIDs, so the paged table's row is found by the action's name
            // alone.
            await this.Services.GetRequiredService<IInvestigationActionUiService>().AddAction(Guid.NewGuid(), "Replace the sling", Guid.NewGuid());
            var dialogs = this.Render<ModalDialogHost>();
            var table = this.Render<ActionsTablePaged>();

            await ActAsync(table, "a.actions-tracker", a => a.TextContent.Trim() == "Replace the sling", a => a.Click());

            dialogs.WaitForAssertion(() => Assert.Contains(dialogs.FindAll("input"), i => i.GetAttribute("value") == "Replace the sling"), Wait);
        }
    }
}
