/*
 * Tests the audit templates list page: starting a new template, archiving and unarchiving between
 * its two tabs, copying under a fresh name with the sections carried over, and deleting, which is
 * refused while an audit refers to the template. Records are created through the API, and each
 * click goes through ActAsync on the renderer's dispatcher. Results are checked in the API's
 * archived or unarchived lists and in the page markup. Warnings are caught by subscribing to the
 * toast service for the length of a test.
 */
using AngleSharp.Dom;
using Bunit;
using Comet.Application.Assured.Admin.AuditTemplates;
using Comet.Services.Interface;
using Comet.Tests.Administration;
using Comet.Tests.Infrastructure;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace Comet.Tests.Assured.Admin
{
    /// <summary>
    /// /admin/audittemplates: the templates listed, a new one started, archived and restored, and
    /// deleted unless an audit uses it.
    /// </summary>
    public class AuditTemplatesListTests : AdminPageTests
    {
        public AuditTemplatesListTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Archive_ThenUnarchive_MoveTheTemplateBetweenTheLists()
        {
            // Stored with the type code AUD, which the archived tab must show as Audit.
            var template = await this.CreateAsync("audittemplate", new { name = "Dock audit", inspectionType = "AUD", archived = false });
            // A second active template that must stay listed when the first is archived.
            await this.CreateAsync("audittemplate", new { name = "Yard audit", archived = false });
            var page = this.RenderPage<AllAuditTemplates>();

            // Create Template opens the editor for a new template, so the URI ends at its route
            // with no id.
            await ActAsync(page, "button", b => b.TextContent.Trim() == "Create Template");
            Assert.EndsWith("/assured/admin/audittemplate", this.Services.GetRequiredService<NavigationManager>().Uri);

            // The icon button titled Archive in the Dock audit row.
            await ClickTitledAsync(page, "Dock audit", "Archive");
            await this.WaitForApiAsync("audittemplate/archived", archived => archived.Any(t => Text(t, "auditTemplateId") == Text(template, "auditTemplateId")));
            page.WaitForAssertion(() => Assert.DoesNotContain("Dock audit", page.Markup), Wait);
            Assert.Contains("Yard audit", page.Markup);

            // Switches to the archived tab.
            await ActAsync(page, "div[role=tab]", t => t.TextContent.Contains("Archived Audit Templates"));
            // The archived list shows the template's type by its text.
            page.WaitForAssertion(() => Assert.Contains(page.FindAll("tr span"), s => s.TextContent.Trim() == "Audit" && s.Closest("tr").TextContent.Contains("Dock audit")), Wait);
            // The filter picks the Unarchive button in this template's row.
            await ActAsync(page, "tr button", b => b.TextContent.Trim() == "Unarchive" && b.Closest("tr").TextContent.Contains("Dock audit"));
            await this.WaitForApiAsync("audittemplate/unarchived", active => active.Any(t => Text(t, "name") == "Dock audit"));
            // Back on the active list in the API, it must leave the archived tab shown on the
            // page.
            page.WaitForAssertion(() => Assert.DoesNotContain("Dock audit", page.Markup), Wait);
        }

        [Fact]
        public async Task Copy_NeedsANewName_ThenAddsTheTemplate_WithItsSections()
        {
            var template = await this.CreateAsync("audittemplate", new { name = "Berth audit", archived = false });
            await this.CreateAsync("audittemplatesection", new { auditTemplateId = Text(template, "auditTemplateId"), name = "Moorings", order = 0 });
            var page = this.RenderPage<AllAuditTemplates>();

            await ClickTitledAsync(page, "Berth audit", "Copy");
            // The copy dialog's single input, given the source's own name so the duplicate check
            // is hit.
            this.DialogInputs(1)[0].Change("Berth audit");
            this.ClickInDialog("Save");
            this.WaitForDialogText("Unable to clone Audit Template. This name already exists");

            this.DialogInputs(1)[0].Change("Berth audit 2");
            this.ClickInDialog("Save");
            await this.WaitForApiAsync("audittemplate/unarchived", active => active.Any(t => Text(t, "name") == "Berth audit 2"));
            page.WaitForAssertion(() => Assert.Contains("Berth audit 2", page.Markup), Wait);
            var copy = (await this.ListAsync("audittemplate/unarchived")).Single(t => Text(t, "name") == "Berth audit 2");
            // The section is matched by the copy's template id, so the source's own section does
            // not count.
            Assert.Contains(await this.ListAsync("audittemplatesection"), s => Text(s, "name") == "Moorings" && Text(s, "auditTemplateId") == Text(copy, "auditTemplateId"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task Delete_RemovesTheTemplate_UnlessAnAuditUsesIt(bool usedByAnAudit)
        {
            var name = usedByAnAudit ? "Used audit" : "Spare audit";
            var template = await this.CreateAsync("audittemplate", new { name, archived = false });
            await this.CreateAsync("audittemplatesection", new { auditTemplateId = Text(template, "auditTemplateId"), name = "Section", order = 0 });
            // An audit built from the template is what blocks the delete.
            if (usedByAnAudit)
            {
                await this.CreateAsync("audit", new { title = "Berth audit", auditTemplateId = Text(template, "auditTemplateId") });
            }

            var warnings = new List<string>();
            // Keeps each toast's text; the subscription ends with the test.
            using var toasts = this.Services.GetRequiredService<IToastUiService>().Toasts.Subscribe(t => warnings.Add(t.Content));
            var page = this.RenderPage<AllAuditTemplates>();

            await ClickTitledAsync(page, name, "Delete");
            this.ClickInDialog("Yes");

            if (usedByAnAudit)
            {
                // Refused: a warning toast appears and the template stays among the active ones.
                page.WaitForAssertion(() => Assert.Contains("Audit Template could not be deleted as it is currently in use within audits", warnings), Wait);
                Assert.Contains(await this.ListAsync("audittemplate/unarchived"), t => Text(t, "name") == name);
            }
            else
            {
                // Otherwise the template must leave both the API's active list and the page.
                await this.WaitForApiAsync("audittemplate/unarchived", active => active.All(t => Text(t, "name") != name));
                page.WaitForAssertion(() => Assert.DoesNotContain(name, page.Markup), Wait);
            }
        }

        /// <summary>Clicks the icon button with the given title in the row that shows the text.</summary>
        private static Task ClickTitledAsync(IRenderedComponent<AllAuditTemplates> page, string rowText, string title) =>
            ActAsync(page, $"tr button[title='{title}']", b => b.Closest("tr").TextContent.Contains(rowText));

        /// <summary>
        /// Clicks the first element the selector finds that passes the filter, once the page shows it. It is found and
        /// clicked on the renderer's dispatcher: a click sent from the test thread waits there behind the page's
        /// loading, then lands on a handler that a render in between has replaced and does nothing, or lands only
        /// after the test has gone on to check its effect.
        /// </summary>
        private static async Task ActAsync(IRenderedComponent<AllAuditTemplates> page, string selector, Func<IElement, bool> filter)
        {
            // Waits for a match first, so a missing element fails after Wait instead of at once.
            page.WaitForAssertion(() => Assert.Contains(page.FindAll(selector), e => filter(e)), Wait);
            // Searched again inside the dispatcher call, so the element clicked belongs to the
            // current render.
            await page.InvokeAsync(() => page.FindAll(selector).First(filter).Click());
        }
    }
}
