/*
 * Tests of the external action page, rendered with bUnit against the test API server. Each test
 * signs in, creates an action entity through the API, renders ExternalAction on that entity's id
 * and waits for the action's name to show before acting on the page. Outcomes are checked on both
 * sides: the page is polled for markup changes, and the API is polled for the action's status and
 * its audit-log entries.
 */
using Bunit;
using Comet.Application.Pages;
using Comet.Tests.Administration;
using Comet.Tests.Infrastructure;
using Xunit;

namespace Comet.Tests.CometLite
{
    /// <summary>
    /// /action/{id} (not licence-gated): one action seen, an update added and the action closed.
    /// </summary>
    public class ExternalActionTests : AdminPageTests
    {
        public ExternalActionTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Action_ShowsTheAction_AddsAnUpdate_AndClosesIt()
        {
            await this.SignInAsync();
            var action = await this.CreateAsync("actionentity", new { name = "Repaint crossing", status = "OPE" });
            var id = Guid.Parse(Text(action, "actionEntityId"));

            var page = this.Render<ExternalAction>(p => p.Add(a => a.ActionEntityId, id));

            page.WaitForAssertion(() => Assert.Contains("Repaint crossing", page.Markup), Wait);
            // The first Update input belongs to the form for adding an update, so submitting it
            // should log an entry with that description.
            page.FindAll("input[placeholder='Update']")[0].Change("Paint ordered");
            page.FindAll("form")[0].Submit();
            await this.WaitForApiAsync($"actionauditlog/action/{id}", logs => logs.Any(l => Text(l, "description") == "Paint ordered"));

            ClickInPage(page, "Close Action");
            // Close Action adds a second Update input for the closing note. Waiting for both
            // inputs ensures index 1 exists before text is typed into it.
            page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("input[placeholder='Update']").Count), Wait);
            page.FindAll("input[placeholder='Update']")[1].Change("Crossing repainted");
            page.FindAll("button").First(b => b.TextContent.Trim() == "Save").Click();

            // One Save both marks the action CMP and logs the closing note. The Close Action
            // button is then gone.
            await this.WaitForApiAsync("actionentity", actions => actions.Any(a => Text(a, "actionEntityId") == id.ToString() && Text(a, "status") == "CMP"));
            await this.WaitForApiAsync($"actionauditlog/action/{id}", logs => logs.Any(l => Text(l, "description") == "Crossing repainted"));
            page.WaitForAssertion(() => Assert.DoesNotContain(page.FindAll("button"), b => b.TextContent.Trim() == "Close Action"), Wait);
        }

        [Fact]
        public async Task Action_OpenedFromAnotherActionsPage_ShowsTheNewAction()
        {
            await this.SignInAsync();
            var first = await this.CreateAsync("actionentity", new { name = "Sweep yard", status = "OPE" });
            var second = await this.CreateAsync("actionentity", new { name = "Replace lamp", status = "OPE" });
            var page = this.Render<ExternalAction>(p => p.Add(a => a.ActionEntityId, Guid.Parse(Text(first, "actionEntityId"))));
            page.WaitForAssertion(() => Assert.Contains("Sweep yard", page.Markup), Wait);

            // Rendering again with a new id changes the parameter on the same component instance.
            // The page must therefore reload on a parameter change, not only when it first
            // initialises.
            page.Render(p => p.Add(a => a.ActionEntityId, Guid.Parse(Text(second, "actionEntityId"))));

            page.WaitForAssertion(() => Assert.Contains("Replace lamp", page.Markup), Wait);
            Assert.DoesNotContain("Sweep yard", page.Markup);
        }

        [Fact]
        public async Task Close_IsRefusedWithoutAnUpdate_AndTheActionStaysOpen()
        {
            await this.SignInAsync();
            var action = await this.CreateAsync("actionentity", new { name = "Fix gate", status = "OPE" });
            var id = Guid.Parse(Text(action, "actionEntityId"));
            var page = this.Render<ExternalAction>(p => p.Add(a => a.ActionEntityId, id));
            // "Close Action" shows before the page has loaded its action.
            page.WaitForAssertion(() => Assert.Contains("Fix gate", page.Markup), Wait);

            ClickInPage(page, "Close Action");
            page.WaitForAssertion(() => Assert.Contains(page.FindAll("button"), b => b.TextContent.Trim() == "Save"), Wait);
            // Save is clicked with the closing note left empty.
            page.FindAll("button").First(b => b.TextContent.Trim() == "Save").Click();

            page.WaitForAssertion(() => Assert.Contains(Comet.Model.Resources.ValidationMessages.ValidationMessages.DescriptionRequiredError, page.Markup), Wait);
            // The refusal happens on the page only, so the stored action keeps its OPE status.
            Assert.Contains(await this.ListAsync("actionentity"), a => Text(a, "actionEntityId") == id.ToString() && Text(a, "status") == "OPE");
        }
    }
}
