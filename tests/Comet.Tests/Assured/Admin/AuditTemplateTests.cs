/*
 * Exercises the audit template editor: the form's required type and its approval and review
 * switches, sections and questions added through dialogs, drag and drop reordering, and links
 * attached to a question or to the template. Each test creates its template and children through
 * the API, renders the editor for that template id, then checks the records the API returns,
 * matching children to parents by their id fields. Private helpers find a labelled checkbox and
 * list the drag items of the sections card (0) or questions card (1). Others run a drag and drop
 * within one dispatcher turn and read back record names in their stored order.
 */
using Bunit;
using Comet.Application.Assured.Admin.AuditTemplates;
using Comet.Application.Assured.Admin.AuditTemplates.SupportingAttachments;
using Comet.Application.Assured.Admin.AuditTemplates.Template;
using Comet.DialogSystem;
using Comet.Model.AuditTemplate;
using Comet.RestServices.Interfaces;
using Comet.Tests.Administration;
using Comet.Tests.Infrastructure;
using Microsoft.Extensions.DependencyInjection;

namespace Comet.Tests.Assured.Admin
{
    /// <summary>
    /// /assured/admin/audittemplate[/{id}] (behind the licence check, so rendered directly): the
    /// template form, its sections and questions added and reordered, and documents attached.
    /// </summary>
    public class AuditTemplateTests : AdminPageTests
    {
        public AuditTemplateTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task NewTemplate_IsNotSavedWithoutAType_ThenSavedWithOne_AndListedWithTheTypesText()
        {
            // Signed in, so the template records who made it, shown later as Admin User in the
            // list.
            await this.SignInAsync();
            // A scoring set, so the Finding picker has an option to choose.
            await this.CreateAsync("scoringset", new { name = "Pass or fail" });
            // null renders the form for a new template.
            var page = this.RenderTemplate(null);
            // The name is typed inside the wait, so it is retried until the form has rendered its
            // Name field.
            page.WaitForAssertion(() => page.Find("input[placeholder='Name*']").Change("Jetty audit"), Wait);

            ClickInPage(page, "Save");
            page.WaitForAssertion(() => Assert.Contains("Type is a required field.", page.Markup), Wait);
            // The refused save stored nothing: the name is absent from the unarchived templates.
            Assert.DoesNotContain(await this.ListAsync("audittemplate/unarchived"), t => Text(t, "name") == "Jetty audit");

            // Inspection is stored as the code INS, which the list page must turn back into the
            // text Inspection.
            Pick(page, "Select Type*", "Inspection");
            Pick(page, "Finding*", "Pass or fail");
            ClickInPage(page, "Save");
            await this.WaitForApiAsync("audittemplate/unarchived", active => active.Any(t => Text(t, "name") == "Jetty audit" && Text(t, "inspectionType") == "INS"));

            var list = this.Render<AllAuditTemplates>();
            // The type shows as text in a span of the template's own row.
            list.WaitForAssertion(() => Assert.Contains(list.FindAll("tr span"), s => s.TextContent.Trim() == "Inspection" && s.Closest("tr").TextContent.Contains("Jetty audit")), Wait);
            // Made by the signed-in user.
            Assert.Contains("Admin User", list.FindAll("tr").First(r => r.TextContent.Contains("Jetty audit")).TextContent);
        }

        [Fact]
        public async Task ApprovalTurnedOff_TurnsReviewOffAndLocksIt()
        {
            // Stored with both flags on, so the review box starts ticked.
            var templateId = Id(await this.CreateAsync("audittemplate", new { name = "Pier audit", approvalRequired = true, reviewRequired = true }), "auditTemplateId");
            var page = this.RenderTemplate(templateId);
            page.WaitForAssertion(() => Assert.True(CheckBox(page, "Require review prior to approval?").IsChecked), Wait);

            // Unticking approval must untick review as well and disable it.
            CheckBox(page, "Require approval prior to closure?").Change(false);

            page.WaitForAssertion(() =>
            {
                Assert.False(CheckBox(page, "Require approval prior to closure?").IsChecked);
                Assert.False(CheckBox(page, "Require review prior to approval?").IsChecked);
                Assert.True(CheckBox(page, "Require review prior to approval?").HasAttribute("disabled"));
            }, Wait);
        }

        [Fact]
        public async Task AddSection_ThenQuestion_StoresThemUnderTheTemplate()
        {
            var templateId = Id(await this.CreateAsync("audittemplate", new { name = "Rig audit" }), "auditTemplateId");
            var page = this.RenderTemplate(templateId);

            // A new template has no sections, so at first only the sections card offers Add New.
            page.WaitForAssertion(() => Assert.Contains("The template has no sections", page.Markup), Wait);
            ClickInPage(page, "Add New");
            // The section dialog has a single input, the section's name.
            this.DialogInputs(1)[0].Change("Drilling");
            this.ClickInDialog("Save");
            await this.WaitForApiAsync("audittemplatesection", sections => sections.Any(s => Text(s, "name") == "Drilling" && Text(s, "auditTemplateId") == templateId.ToString()));
            // The new section's id, used to check that the question is stored under it.
            var sectionId = Text((await this.ListAsync("audittemplatesection")).Single(s => Text(s, "name") == "Drilling"), "auditTemplateSectionId");
            this.WaitForDialogsClosed();

            // The last enabled Add New button belongs to the questions card; it is clicked inside
            // the wait until it shows enabled.
            page.WaitForAssertion(() => page.FindAll("button").Last(b => b.TextContent.Trim() == "Add New" && !b.HasAttribute("disabled")).Click(), Wait);
            this.DialogInputs(1)[0].Change("Well control");
            this.ClickInDialog("Save");
            await this.WaitForApiAsync("audittemplatesectionquestion", questions => questions.Any(q => Text(q, "name") == "Well control" && Text(q, "auditTemplateSectionId") == sectionId));
            this.WaitForDialogsClosed();
            // The first textarea holds the question's text, and its Save is the last Save button
            // on the page.
            page.WaitForAssertion(() => page.FindAll("textarea")[0].Change("Is the blowout preventer tested weekly?"), Wait);
            page.FindAll("button").Last(b => b.TextContent.Trim() == "Save").Click();
            // The text must be saved on Well control, the question just added.
            await this.WaitForApiAsync("audittemplatesectionquestion", questions => questions.Any(q => Text(q, "name") == "Well control" && Text(q, "question") == "Is the blowout preventer tested weekly?"));
        }

        /// <summary>A question added beside another stays selected, so the text typed next is its own.</summary>
        [Fact]
        public async Task AddQuestion_BesideAnother_KeepsTheNewQuestionSelectedForItsText()
        {
            var templateId = Id(await this.CreateAsync("audittemplate", new { name = "Berth audit" }), "auditTemplateId");
            var sectionId = Id(await this.CreateAsync("audittemplatesection", new { auditTemplateId = templateId, name = "Mooring", order = 0 }), "auditTemplateSectionId");
            await this.CreateAsync("audittemplatesectionquestion", new { auditTemplateSectionId = sectionId, name = "Lines", order = 0 });
            var page = this.RenderTemplate(templateId);

            // The section's one stored question is listed before another is added.
            page.WaitForAssertion(() => Assert.Single(Items(page, 1)), Wait);
            page.FindAll("button").Last(b => b.TextContent.Trim() == "Add New" && !b.HasAttribute("disabled")).Click();
            this.DialogInputs(1)[0].Change("Bollards");
            this.ClickInDialog("Save");
            await this.WaitForApiAsync("audittemplatesectionquestion", questions => questions.Any(q => Text(q, "name") == "Bollards"));
            this.WaitForDialogsClosed();
            // If the selection had stayed on Lines, the text would be saved there and the wait
            // below would time out.
            page.WaitForAssertion(() => page.FindAll("textarea")[0].Change("Are the bollards sound?"), Wait);
            page.FindAll("button").Last(b => b.TextContent.Trim() == "Save").Click();

            await this.WaitForApiAsync("audittemplatesectionquestion", questions => questions.Any(q => Text(q, "name") == "Bollards" && Text(q, "question") == "Are the bollards sound?"));
        }

        [Fact]
        public async Task DroppingSectionsAndQuestions_SavesTheirNewOrder()
        {
            var templateId = Id(await this.CreateAsync("audittemplate", new { name = "Quay audit" }), "auditTemplateId");
            var sectionIds = new List<Guid>();
            // Three sections in the order Mooring, Lifting, Access; their ids are kept so the
            // questions can be placed under Mooring.
            foreach (var (name, order) in new[] { ("Mooring", 0), ("Lifting", 1), ("Access", 2) })
            {
                sectionIds.Add(Id(await this.CreateAsync("audittemplatesection", new { auditTemplateId = templateId, name, order }), "auditTemplateSectionId"));
            }

            foreach (var (name, order) in new[] { ("Lines", 0), ("Bollards", 1) })
            {
                // Two questions under Mooring, in the order Lines, Bollards.
                await this.CreateAsync("audittemplatesectionquestion", new { auditTemplateSectionId = sectionIds[0], name, order });
            }

            var page = this.RenderTemplate(templateId);
            // All three sections must be rendered before the drag.
            page.WaitForAssertion(() => Assert.Equal(3, Items(page, 0).Count), Wait);

            // Drops Access (item 2) onto Mooring (item 0). The stored order becomes Access,
            // Mooring, Lifting: the dragged item takes the target's place and the items from the
            // target down shift one place.
            await Drag(page, 0, 2, 0);
            await this.WaitForApiAsync("audittemplatesection", sections => Ordered(sections, "auditTemplateId", templateId) == "Access,Mooring,Lifting");

            // Waits for the questions card to list Mooring's two questions.
            page.WaitForAssertion(() => Assert.Equal(2, Items(page, 1).Count), Wait);
            // Bollards (item 1) dropped onto Lines (item 0) swaps the two, saved as Bollards,
            // Lines.
            await Drag(page, 1, 1, 0);
            await this.WaitForApiAsync("audittemplatesectionquestion", questions => Ordered(questions, "auditTemplateSectionId", sectionIds[0]) == "Bollards,Lines");
            page.WaitForAssertion(() => Assert.Equal("Bollards", Items(page, 1)[0].TextContent.Trim()), Wait);
        }

        [Theory]
        [InlineData("Question Reference Files", "audittemplatesectionquestiondocument", "auditTemplateSectionQuestionId")]
        [InlineData("Reference Files", "auditreferencefile", "auditTemplateId")]
        public async Task AddLink_AttachesItToTheQuestionOrTemplate(string button, string resource, string owner)
        {
            var templateId = Id(await this.CreateAsync("audittemplate", new { name = "Crane audit" }), "auditTemplateId");
            var sectionId = Id(await this.CreateAsync("audittemplatesection", new { auditTemplateId = templateId, name = "Cranes", order = 0 }), "auditTemplateSectionId");
            var questionId = Id(await this.CreateAsync("audittemplatesectionquestion", new { auditTemplateSectionId = sectionId, name = "Load test", order = 0 }), "auditTemplateSectionQuestionId");
            // The link's owner is the template for reference files and the question for question
            // reference files.
            var ownerId = owner == "auditTemplateId" ? templateId : questionId;
            var page = this.RenderTemplate(templateId);

            // The first button whose text starts with the label; a count badge may follow the
            // label inside the button.
            page.WaitForAssertion(() => page.FindAll("button").First(b => b.TextContent.Trim().StartsWith(button)).Click(), Wait);
            this.DialogInput("Display Name").Change("Procedure");
            // A text that is not a URL must be refused with a message.
            this.DialogInput("Paste link here").Change("not a link");
            this.ClickInDialog("Add");
            this.WaitForDialogText("Hyper link is not a valid url");

            this.DialogInput("Paste link here").Change("https://example.com/procedure");
            this.ClickInDialog("Add");
            // The list pattern needs exactly one record for the owner, so a second stored link
            // fails it as surely as none.
            await this.WaitForApiAsync(resource, documents => documents.Where(d => Text(d, owner) == ownerId.ToString()).ToList() is [var link] && Text(link, "hyperlink") == "https://example.com/procedure");
            this.WaitForDialogText("Procedure");
            this.ClickInDialog("Close");
            // Once the dialog closes, the button's badge counts the one attachment.
            page.WaitForAssertion(() => Assert.Equal("1", page.FindAll("button").First(b => b.TextContent.Trim().StartsWith(button)).QuerySelector(".count-badge").TextContent.Trim()), Wait);
        }

        /// <summary>A reference link added to a template is dated the day it is added, as an uploaded reference file is.</summary>
        [Fact]
        public async Task ReferenceLink_IsDatedTheDayItIsAdded()
        {
            await this.SignInAsync();
            // Works on the view model directly rather than the page, for a template posted through
            // the REST service.
            var template = await this.Services.GetRequiredService<IAuditTemplateRestService>().PostAsync(new AuditTemplateModel { Name = "Dock audit", InspectionType = "AUD" });
            var attachments = this.Services.GetRequiredService<ISupportingAttachmentsModalViewModel>();
            await attachments.InitAsync(template.AuditTemplateId);

            attachments.LinkName = "Procedure";
            attachments.HyperLink = "https://example.com/procedure";
            await attachments.OnLinkAdd();

            // Compares only the UTC date, so the time of day does not matter; a run that crosses
            // midnight UTC could still fail it.
            Assert.Equal(DateTime.UtcNow.Date, attachments.AuditReferenceFiles.Single().Created.Date);
        }

        /// <summary>The template page with its dialog host beside it, for a stored template or (null) a new one.</summary>
        private IRenderedComponent<AuditTemplate> RenderTemplate(Guid? templateId) =>
            this.RenderPage<AuditTemplate>(p => p.Add(t => t.AuditTemplateId, templateId));

        /// <summary>
        /// The input inside the checkbox wrapper whose label contains the text; Single needs the
        /// label to match exactly once.
        /// </summary>
        private static AngleSharp.Html.Dom.IHtmlInputElement CheckBox(IRenderedComponent<AuditTemplate> page, string label) =>
            (AngleSharp.Html.Dom.IHtmlInputElement)page.FindAll("label.e-checkbox-wrapper").Single(l => l.TextContent.Contains(label)).QuerySelector("input");

        /// <summary>
        /// Drags the item onto the target in one turn of the renderer, so that no render between the two
        /// events takes the handlers away; done once the drop is handled (the order saved and the template reloaded).
        /// </summary>
        private static Task Drag(IRenderedComponent<AuditTemplate> page, int card, int item, int target) =>
            page.InvokeAsync(() =>
            {
                Items(page, card)[item].DragStart();
                // The drop's task is returned, so InvokeAsync completes only after the drop
                // handler has finished.
                return Items(page, card)[target].DropAsync(new Microsoft.AspNetCore.Components.Web.DragEventArgs());
            });

        /// <summary>The drag and drop items of the sections (0) or questions (1) card.</summary>
        private static IReadOnlyList<AngleSharp.Dom.IElement> Items(IRenderedComponent<AuditTemplate> page, int card) =>
            page.FindAll(".section-card")[card].QuerySelectorAll(".dragdrop-item").ToList();

        /// <summary>The names of the owner's records in their stored order.</summary>
        private static string Ordered(List<System.Text.Json.Nodes.JsonObject> records, string owner, Guid ownerId) =>
            string.Join(",", records.Where(r => Text(r, owner) == ownerId.ToString()).OrderBy(r => (int)r["order"]).Select(r => Text(r, "name")));

        /// <summary>
        /// Parses a record's id field; Guid.Parse throws if the text is not a GUID.
        /// </summary>
        private static Guid Id(System.Text.Json.Nodes.JsonObject record, string property) => Guid.Parse(Text(record, property));
    }
}
