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
            var template = await this.CreateAsync("audittemplate", new { name = "Dock audit", archived = false });
            await this.CreateAsync("audittemplate", new { name = "Yard audit", archived = false });
            var page = this.RenderPage<AllAuditTemplates>();

            ClickInPage(page, "Create Template");
            Assert.EndsWith("/assured/admin/audittemplate", this.Services.GetRequiredService<NavigationManager>().Uri);

            ClickTitled(page, "Dock audit", "Archive");
            await this.WaitForApiAsync("audittemplate/archived", archived => archived.Any(t => Text(t, "auditTemplateId") == Text(template, "auditTemplateId")));
            page.WaitForAssertion(() => Assert.DoesNotContain("Dock audit", page.Markup), Wait);
            Assert.Contains("Yard audit", page.Markup);

            page.FindAll("div[role=tab]").Single(t => t.TextContent.Contains("Archived Audit Templates")).Click();
            ClickInRow(page, "Dock audit", "Unarchive");
            await this.WaitForApiAsync("audittemplate/unarchived", active => active.Any(t => Text(t, "name") == "Dock audit"));
            page.WaitForAssertion(() => Assert.DoesNotContain("Dock audit", page.Markup), Wait);
        }

        [Fact]
        public async Task Copy_NeedsANewName_ThenAddsTheTemplate()
        {
            await this.CreateAsync("audittemplate", new { name = "Berth audit", archived = false });
            var page = this.RenderPage<AllAuditTemplates>();

            ClickTitled(page, "Berth audit", "Copy");
            this.DialogInputs(1)[0].Change("Berth audit");
            this.ClickInDialog("Save");
            this.WaitForDialogText("Unable to clone Audit Template. This name already exists");

            this.DialogInputs(1)[0].Change("Berth audit 2");
            this.ClickInDialog("Save");
            await this.WaitForApiAsync("audittemplate/unarchived", active => active.Any(t => Text(t, "name") == "Berth audit 2"));
            page.WaitForAssertion(() => Assert.Contains("Berth audit 2", page.Markup), Wait);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task Delete_RemovesTheTemplate_UnlessAnAuditUsesIt(bool usedByAnAudit)
        {
            var name = usedByAnAudit ? "Used audit" : "Spare audit";
            var template = await this.CreateAsync("audittemplate", new { name, archived = false });
            await this.CreateAsync("audittemplatesection", new { auditTemplateId = Text(template, "auditTemplateId"), name = "Section", order = 0 });
            if (usedByAnAudit)
            {
                await this.CreateAsync("audit", new { title = "Berth audit", auditTemplateId = Text(template, "auditTemplateId") });
            }

            var warnings = new List<string>();
            using var toasts = this.Services.GetRequiredService<IToastUiService>().Toasts.Subscribe(t => warnings.Add(t.Content));
            var page = this.RenderPage<AllAuditTemplates>();

            ClickTitled(page, name, "Delete");
            this.ClickInDialog("Yes");

            if (usedByAnAudit)
            {
                page.WaitForAssertion(() => Assert.Contains("Audit Template could not be deleted as it is currently in use within audits", warnings), Wait);
                Assert.Contains(await this.ListAsync("audittemplate/unarchived"), t => Text(t, "name") == name);
            }
            else
            {
                await this.WaitForApiAsync("audittemplate/unarchived", active => active.All(t => Text(t, "name") != name));
                page.WaitForAssertion(() => Assert.DoesNotContain(name, page.Markup), Wait);
            }
        }

        /// <summary>Clicks the icon button with the given title in the row that shows the text.</summary>
        private static void ClickTitled(IRenderedComponent<AllAuditTemplates> page, string rowText, string title) =>
            page.WaitForAssertion(() => page.FindAll("tr").First(r => r.TextContent.Contains(rowText)).QuerySelector($"button[title='{title}']").Click(), Wait);
    }
}
