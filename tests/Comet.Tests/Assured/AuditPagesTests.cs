/*
 * Tests that drive the audit module's pages as a user would, against the in-process API, with
 * bUnit. Most tests first seed data. They use the base class helpers (`SeedAuditAsync`,
 * `CreateTemplateAsync`, `CreateAuditAsync`), the typed REST services or raw `CreateAsync`
 * records. They then render one page component, click and type into its DOM or its dialogs, and
 * assert on the rendered markup or on the records in `Api.Store`. `SeedAuditAsync` sets `AuditId`,
 * `QuestionId` and `FindingId`, and later steps in the same test read them. The order in each test
 * matters: sign in first, set up the `getContainerChildrenTotalWidth` interop before rendering a
 * layout, and call `DisposeComponentsAsync` before rendering the next page, so that no earlier
 * component keeps reacting. A few tests skip the markup and drive view models or UI services
 * resolved from `Services` directly. They check what those return or store.
 */
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using AngleSharp.Dom;
using Bunit;
using Comet.Application.Assured.AuditFindings;
using Comet.Application.Assured.AuditModal;
using Comet.Application.Assured.QuestionFindingSideBar;
using Comet.Application.Assured.QuestionModal;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Application.Assured.Reporting;
using Comet.Application.Assured.ReviewAndSelect;
using Comet.Application.Assured.Schedule;
using Comet.Application.Assured.Summary;
using Comet.Application.Investigation.InvestigationLayout;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Assured.Services.Interfaces;
using Comet.Application.Assured.Admin.AuditTemplates.Template;
using Comet.Common.Constants;
using Comet.Common.Enums;
using Comet.Common.Permissions;
using Comet.Model.Audit;
using Comet.Model.AuditCriteria;
using Comet.Model.AuditTemplateSection;
using Comet.Model.Investigation;
using Comet.Model.Location;
using Comet.Model.Models.AutoSaveTextField;
using Comet.Model.ScoringSet;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared;
using Comet.Shared.AttachmentsModal;
using Comet.Tests.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using InvestigationResources = Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using AnalysisPage = Comet.Application.Assured.Analysis.Analysis;
using AssuredDashboard = Comet.Application.Assured.Dashboard.Dashboard;
using InvestigationSummary = Comet.Application.Investigation.Summary.Summary;
using InvestigationCard = Comet.Application.Assured.InvestigationCard.InvestigationCard;

namespace Comet.Tests.Assured
{
    /// <summary>
    /// The audit's own pages (behind the licence check, rendered directly): the dashboard with the
    /// audit dialog and the terms of reference, the schedule, the questions and findings, review and
    /// select, summary, analysis and reporting.
    /// </summary>
    public class AuditPagesTests : AuditPageTests
    {
        /// <summary>
        /// The `ApiServer` is handed on to the base class, and every test reads its `Api.Store` to
        /// see what the pages wrote.
        /// </summary>
        public AuditPagesTests(ApiServer api) : base(api)
        {
        }

        /// <summary>
        /// The audit is stored with its team and the template's sections and questions as its own, which are then answered.
        /// </summary>
        [Fact]
        public async Task Dashboard_CreatingAnAudit_StoresItWithItsTeamAndTheTemplatesSectionsToAnswer()
        {
            // The audit is built from raw records rather than the typed services, so the test
            // shows the dashboard dialog working from whatever the API holds. Signing in must come
            // first, since each create call below goes through the signed-in client.
            await this.SignInAsync();
            // The location record is kept, because the stored audit is matched by its `locationId`
            // further down.
            var location = await this.CreateAsync("location", new { name = "North Quay" });
            var templateId = Text(await this.CreateAsync("audittemplate", new { name = "Quay template" }), "auditTemplateId");
            // Each tuple gives a section's order, its name and its one question. Orders 1 and 2
            // make the audit's tabs read Berths then Cranes, as asserted at the findings page
            // below.
            foreach (var (order, section, question) in new[] { (1, "Berths", "Are the fenders sound?"), (2, "Cranes", "Is the load chart posted?") })
            {
                // The section's id is read back from the created record, so that the question
                // posted next hangs under it.
                var sectionId = Text(await this.CreateAsync("audittemplatesection", new { auditTemplateId = templateId, name = section, order }), "auditTemplateSectionId");
                await this.CreateAsync("audittemplatesectionquestion", new { auditTemplateSectionId = sectionId, name = section + " check", question, order = 1 });
            }

            // One audit type and one audit function are created, so drop-downs 2 and 3 of the
            // Create Audit dialog have exactly the items picked by name below.
            await this.CreateAsync("audittype", new { name = "Internal" });
            await this.CreateAsync("auditfunction", new { name = "Operations" });
            var page = this.RenderPage<AssuredDashboard>();

            ClickInPage(page, "Create Audit");
            // Of the dialog's two plain inputs, index 1 is the title. `CreateAuditAsync` uses
            // index 0 for the reference number.
            this.DialogInputs(2)[1].Change("Quay side audit");
            // Drop-downs are picked by their place in the dialog, from 0 to 5. A null item makes
            // `PickInDialog` click the first entry, because its match accepts any item when the
            // name is null.
            foreach (var (dropDown, item) in new[] { (0, "North Quay"), (1, "Quay template"), (2, "Internal"), (3, "Operations"), (4, null), (5, null) })
            {
                this.PickInDialog(dropDown, item);
            }

            // The team box is opened, its first member is clicked once the list has rendered, and
            // focus then leaves the box. This is the same sequence `CreateAuditAsync` uses to give
            // the audit a team.
            this.Dialogs.Find("#TeamSelect div.e-input").Click();
            this.Dialogs.WaitForAssertion(() => this.Dialogs.Find("#TeamSelect li.e-list-item").Click(), Wait);
            this.Dialogs.Find("#TeamSelect").FocusOut();
            // Save, not Start, is used, so no confirmation dialog is shown and the audit is stored
            // without being started.
            this.ClickInDialog("Save");

            // The audit is matched on both its title and the location created above. Only a record
            // written through the dialog's picks can satisfy both.
            await this.WaitForApiAsync("audit", audits => audits.Any(a => Text(a, "title") == "Quay side audit" && Text(a, "locationId") == Text(location, "locationId")));
            var auditId = Text(this.Api.Store.All("audit").Single(a => Text(a, "title") == "Quay side audit"), "auditId");
            // Team members are read from the store directly. At least one member row for this
            // audit must appear, which proves the team picked in the dialog was saved.
            await this.WaitForStoreAsync("auditteammember", members => members.Any(m => Text(m, "auditId") == auditId));

            // The findings page is rendered for the new audit. Its id comes from the store as text
            // and is parsed back to a `Guid`.
            var audit = this.RenderPage<AuditFindings>(p => p.Add(c => c.AuditId, Guid.Parse(auditId)));
            // Each tab reads the section name and its share answered. Both read 0% because nothing
            // is answered yet.
            audit.WaitForAssertion(() => Assert.Equal(new[] { "Berths (0%)", "Cranes (0%)" }, audit.FindAll("[role='tab']").Select(t => t.TextContent.Trim())), Wait);
            // The first question card inside `.ac` is clicked, which opens that question's dialog.
            audit.WaitForAssertion(() => audit.Find(".ac .e-card").Click(), Wait);
            // The first textarea is the sample, the same as in `AnswerQuestion`, which fills the
            // commentary in the second.
            this.Dialogs.WaitForAssertion(() => this.Dialogs.FindAll(".e-dialog textarea")[0].Change("Fenders of berths 1 to 4"), Wait);
            this.ClickInDialog("Save");

            // Three things are checked: the stored question holds the sample, it carries the
            // template's question text, and its section (looked up by id) belongs to this audit.
            // Together these show the template's questions were copied as the audit's own rows.
            await this.WaitForApiAsync("auditsectionquestion", questions => questions.Any(q => Text(q, "auditSample") == "Fenders of berths 1 to 4"
                && Text(q, "question") == "Are the fenders sound?" && Text(this.Api.Store.Get("auditsection", Id(q, "auditSectionId")), "auditId") == auditId));
        }

        [Fact]
        public async Task Dashboard_ShowsAnAuditsTermsOfReference()
        {
            // The audit is seeded, started, with one finding, so the dashboard has a row titled
            // with its name.
            await this.SeedAuditAsync("Engine room audit");
            var page = this.RenderPage<AssuredDashboard>();

            // The row is found by the audit's title, and its button is located by its `title`
            // attribute rather than by its text.
            page.WaitForAssertion(() => page.FindAll("tr").First(r => r.TextContent.Contains("Engine room audit")).QuerySelector("button[title='Open Terms Of Reference']").Click(), Wait);

            this.WaitForDialogText("Download Terms Of Reference");
            // The terms of reference dialog shows the audit's title as the value of one of its
            // inputs.
            this.Dialogs.WaitForAssertion(() => Assert.Contains(this.Dialogs.FindAll("input"), i => i.GetAttribute("value") == "Engine room audit"), Wait);
        }

        [Fact]
        public async Task Schedule_ShowsThePlannedAudits()
        {
            // Seeding starts the audit today, so it falls on the schedule's default range.
            await this.SeedAuditAsync("Hull survey");

            var page = this.RenderPage<Schedule>();

            // The check only looks for the title anywhere in the rendered markup.
            page.WaitForAssertion(() => Assert.Contains("Hull survey", page.Markup), Wait);
        }

        /// <summary>
        /// An audit made to recur weekly to an end three weeks on is the parent of an audit for each week, which the schedule shows
        /// under it, and its bar's tooltip gives the recurrence.
        /// </summary>
        [Fact]
        public async Task Schedule_ShowsAWeeklyAuditWithAChildAuditForEachWeek()
        {
            // The template has one section with one question. No finding scores are given, so it
            // has no scoring set.
            await this.SignInAsync();
            await this.CreateTemplateAsync("Fire drill template", false, Array.Empty<string>(), ("Muster", "Roll call", "Is everyone accounted for?"));
            // `start: false` saves the audit unstarted. The recurrence picks "Weekly" in drop-down
            // 7 and sets the end date 21 days from today.
            var parentId = await this.CreateAuditAsync("Fire drill", "Fire drill template", start: false, recurrence: ("Weekly", 21));

            var page = this.RenderPage<Schedule>();

            // Dates are formatted as the Gantt grid shows them: `FormatConstants.DateFormat` in
            // the current culture.
            string Day(int days) => DateTime.Today.AddDays(days).ToString(FormatConstants.DateFormat, CultureInfo.CurrentCulture);
            // Each "Fire drill" row yields two values: its first cell's left padding (the text
            // after "padding-left: ", with ';' and spaces trimmed) and its fourth cell's start
            // date. The parent row sits at 4px starting today. Three children indented at 20px
            // start on days 0, 7 and 14, so an end on day 21 gives three weekly children.
            page.WaitForAssertion(() => Assert.Equal(new[] { ("4px", Day(0)), ("20px", Day(0)), ("20px", Day(7)), ("20px", Day(14)) },
                page.FindAll(".e-gantt tbody tr").Where(r => r.TextContent.Contains("Fire drill"))
                    .Select(r => (r.QuerySelector("td").GetAttribute("style").Split("padding-left: ")[1].TrimEnd(';', ' '), r.QuerySelectorAll("td")[3].TextContent.Trim()))), Wait);
            // The first matching row is the parent. Hovering its task bar raises the Gantt tooltip
            // read below.
            page.FindAll(".e-gantt tbody tr").First(r => r.TextContent.Contains("Fire drill")).QuerySelector(".e-gantt-taskbar").MouseOver();
            page.WaitForAssertion(() => Assert.Contains("Recurrence: Weekly", page.Find(".e-gantt-tooltip").TextContent), Wait);

            // Deleted while none has started, the parent takes its planned child audits with it.
            Assert.True(await this.Service<IAuditUiService>().DeleteAuditAsync(parentId));
            // All four rows go, which is why the whole Gantt text is checked for the title.
            page.WaitForAssertion(() => Assert.DoesNotContain("Fire drill", page.Find(".e-gantt").TextContent), Wait);
        }

        /// <summary>
        /// The child audits of a weekly audit are read with their planned end, after their start, so none planned ahead is overdue.
        /// </summary>
        [Fact]
        public async Task Schedule_TheChildAuditsOfAWeeklyAudit_EndAfterTheyStart_AndAreNotOverdue()
        {
            // The test reads the schedule's data through the UI service rather than the Gantt
            // markup.
            await this.SignInAsync();
            await this.CreateTemplateAsync("Boat drill template", false, Array.Empty<string>(), ("Boats", "Davits", "Do the davits swing out?"));
            // The audit starts one day on and lasts two days, recurring weekly to day 22. By the
            // assertions below, that yields children starting on days 1, 8 and 15.
            var parentId = await this.CreateAuditAsync("Boat drill", "Boat drill template", startDays: 1, duration: 2, start: false, recurrence: ("Weekly", 22));
            // `audits` holds whatever list `AuditsForSchedule` last pushed. The `using` ends the
            // subscription when the test returns.
            List<AuditGanttModel> audits = null;
            using var _ = this.Service<IAuditUiService>().AuditsForSchedule.Subscribe(a => audits = a);

            // The list is read straight after this await. The test therefore relies on the load
            // having pushed its result to the subscriber by the time the task completes.
            await this.Service<IAuditUiService>().LoadAuditsForSchedule();

            // Only the children of the new parent are kept, ordered by planned start, so the day
            // offsets compare in sequence.
            var children = audits.Where(a => a.ParentId == parentId).OrderBy(a => a.PlannedStartDate).ToList();
            // Day offsets come from the date part of each planned start, so the time of day cannot
            // shift a child onto another day.
            Assert.Equal(new[] { 1, 8, 15 }, children.Select(a => (a.PlannedStartDate.Date - DateTime.Today).Days));
            // Each child's planned end is its start plus the two-day duration given on the dialog.
            // For example, a start on day 8 ends on day 10.
            Assert.All(children, a => Assert.Equal(a.PlannedStartDate.AddDays(2), a.PlannedEndDate));
            // All three children start in the future, so none may be marked `Overdue`.
            Assert.DoesNotContain(children, a => a.DisplayStatus == AuditStatusEnum.Status.Overdue);
        }

        /// <summary>
        /// With "Fire muster" (weekly, from today) and "Boat muster" (weekly, from two days on) on the schedule, each parent row starts
        /// as its own first child audit does.
        /// </summary>
        [Fact]
        public async Task Schedule_EachWeeklyAuditsParentRow_StartsWithItsOwnChildren()
        {
            // One template serves both audits, so the two recurring parents differ only in their
            // start day and their end.
            await this.SignInAsync();
            await this.CreateTemplateAsync("Drill template", false, Array.Empty<string>(), ("Muster", "Roll call", "Is everyone accounted for?"));
            // Fire muster starts today and ends on day 21. Boat muster starts on day 2 and ends on
            // day 23. Their ids are kept in that order for the pairs asserted below.
            var parentIds = new[] { await this.CreateAuditAsync("Fire muster", "Drill template", start: false, recurrence: ("Weekly", 21)),
                await this.CreateAuditAsync("Boat muster", "Drill template", startDays: 2, start: false, recurrence: ("Weekly", 23)) };
            // The schedule view model is resolved from the container, and `Init` is called before
            // the load, so it is set up when the service pushes the audits.
            var schedule = this.Service<ScheduleViewModel>();

            schedule.Init();
            await this.Service<IAuditUiService>().LoadAuditsForSchedule();

            // For each parent, the test builds a pair: the parent's display start in days from
            // today, and the earliest display start among its children. Expected pairs are (0, 0)
            // for Fire muster and (2, 2) for Boat muster. Each parent starts with its own first
            // child, not with the other parent's.
            Assert.Equal(new[] { (0, 0), (2, 2) }, parentIds.Select(id => (
                (schedule.Audits.Single(a => a.AuditId == id).DisplayStartDate.Date - DateTime.Today).Days,
                (schedule.Audits.Where(a => a.ParentId == id).Min(a => a.DisplayStartDate).Date - DateTime.Today).Days)));
        }

        /// <summary>
        /// While no audit has started, "All" lists a weekly audit planned from yesterday: its parent row and every child audit, yesterday's too.
        /// </summary>
        [Fact]
        public async Task Schedule_All_WithNoAuditStarted_ListsEveryAuditAndParentRow()
        {
            // The audit starts yesterday and recurs weekly to day 20. Its children therefore start
            // on days -1, 6 and 13.
            await this.SignInAsync();
            await this.CreateTemplateAsync("Hose drill template", false, Array.Empty<string>(), ("Hoses", "Hydrants", "Do the hydrants run?"));
            await this.CreateAuditAsync("Hose drill", "Hose drill template", startDays: -1, start: false, recurrence: ("Weekly", 20));
            var page = this.RenderPage<Schedule>();
            // The Gantt must show the audit before "All" is clicked, so the filter acts on a
            // loaded schedule.
            page.WaitForAssertion(() => Assert.Contains("Hose drill", page.Find(".e-gantt").TextContent), Wait);

            ClickInPage(page, "All");

            // The parent row comes first, starting yesterday, then yesterday's child and the later
            // two. Yesterday's unstarted child is still listed.
            page.WaitForAssertion(() => Assert.Equal(new[] { -1, -1, 6, 13 }, this.ScheduleRowStarts(page, "Hose drill")), Wait);
        }

        /// <summary>
        /// With one audit started (at its time today), "All" still lists the audits planned earlier: a weekly audit's child planned for today at 00:00.
        /// </summary>
        [Fact]
        public async Task Schedule_All_WithOneAuditStarted_ListsTodaysUnstartedAuditsToo()
        {
            // One audit is started, which is the case this test sets apart from the previous one.
            await this.SignInAsync();
            await this.CreateTemplateAsync("Pump template", false, Array.Empty<string>(), ("Pumps", "Bilge", "Does the bilge pump run?"));
            // With the default `start: true`, "Pump check" is started through the dialog's Start
            // and its confirmation.
            await this.CreateAuditAsync("Pump check", "Pump template");
            // "Pump drill" is saved unstarted, weekly from today to day 14. That gives a parent
            // row and children on days 0 and 7.
            await this.CreateAuditAsync("Pump drill", "Pump template", start: false, recurrence: ("Weekly", 14));
            var page = this.RenderPage<Schedule>();
            page.WaitForAssertion(() => Assert.Contains("Pump drill", page.Find(".e-gantt").TextContent), Wait);

            ClickInPage(page, "All");

            // The expected offsets are 0 for the parent row, then 0 and 7 for the children.
            // Today's child is planned at midnight and is still listed beside the started audit.
            page.WaitForAssertion(() => Assert.Equal(new[] { 0, 0, 7 }, this.ScheduleRowStarts(page, "Pump drill")), Wait);
        }

        /// <summary>The days from today on which the schedule's rows of the audit (its parent row first) start.</summary>
        private IEnumerable<int> ScheduleRowStarts(IRenderedComponent<Schedule> page, string title) =>
            page.FindAll(".e-gantt tbody tr").Where(r => r.TextContent.Contains(title))
                .Select(r => (DateTime.ParseExact(r.QuerySelectorAll("td")[3].TextContent.Trim(), FormatConstants.DateFormat, CultureInfo.CurrentCulture) - DateTime.Today).Days);

        /// <summary>
        /// This checks the question dialog itself: the helper `AnswerQuestion` is bypassed, and the
        /// stored fields are read back through the API.
        /// </summary>
        [Fact]
        public async Task Audit_AnsweringAQuestion_StoresTheAnswer()
        {
            // The seed already answered the question once, so this save overwrites both fields.
            await this.SeedAuditAsync("Deck audit");
            var page = this.RenderPage<AuditFindings>(p => p.Add(c => c.AuditId, this.AuditId));

            // Question cards carry the question's id within their class, so the id picks this card
            // out of the page.
            page.WaitForAssertion(() => page.Find($"[class*='{this.QuestionId}'] .e-card").Click(), Wait);
            // Both textareas must be rendered before they are filled, or the index access below
            // would fail.
            this.Dialogs.WaitForAssertion(() => Assert.Equal(2, this.Dialogs.FindAll(".e-dialog textarea").Count), Wait);
            this.Dialogs.FindAll(".e-dialog textarea")[0].Change("Every rail from bow to stern");
            this.Dialogs.FindAll(".e-dialog textarea")[1].Change("Two rails need new bolts");
            this.ClickInDialog("Save");

            // The sample and the commentary must both land on the same stored question row.
            await this.WaitForApiAsync("auditsectionquestion", questions => questions.Any(q =>
                Text(q, "auditSample") == "Every rail from bow to stern" && Text(q, "evidence") == "Two rails need new bolts"));
        }

        /// <summary>
        /// A template made on the template admin form (approval required, two sections of a question each) gives the audit made from
        /// it on the dashboard both sections; the finding raised on its first question takes an attachment, and its steps end with
        /// the template's approval.
        /// </summary>
        [Fact]
        public async Task Audit_FromATemplateMadeOnItsForm_TakesAFindingWithAnAttachment_AndShowsItsApprovalStep()
        {
            // The template is made on its admin form this time, not through services, so the test
            // also covers what that form stores.
            await this.SignInAsync();
            // A scoring set with a single score, "Major", gives the form's Finding drop-down an
            // entry and gives the finding dialog a score to pick.
            var scores = await this.Service<IScoringSetRestService>().PostAsync(new ScoringSetModel { Name = "Severity" });
            await this.Service<IScoreRestService>().PostAsync(new ScoreModel { ScoringSetId = scores.ScoringSetId, Name = "Major", Colour = "#ff0000" });
            // A null `AuditTemplateId` renders the form with no template loaded, so Save creates a
            // new one.
            var form = this.RenderPage<AuditTemplate>(p => p.Add(t => t.AuditTemplateId, (Guid?)null));
            // The name input only exists once the form has rendered, so it is filled inside a
            // retried assertion.
            form.WaitForAssertion(() => form.Find("input[placeholder='Name*']").Change("Harbour template"), Wait);
            Pick(form, "Select Type*", "Audit");
            Pick(form, "Finding*", "Severity");
            // The checkbox is found by its label text, and its inner input is switched on.
            form.FindAll("label.e-checkbox-wrapper").Single(l => l.TextContent.Contains("Require approval prior to closure?")).QuerySelector("input").Change(true);
            ClickInPage(form, "Save");
            // The saved template is looked for in the unarchived list, which is where it is read
            // back from on the next line.
            await this.WaitForApiAsync("audittemplate/unarchived", templates => templates.Any(t => Text(t, "name") == "Harbour template"));
            var templateId = Id((await this.ListAsync("audittemplate/unarchived")).Single(t => Text(t, "name") == "Harbour template"), "auditTemplateId");
            // The form is rendered again on the stored template, because sections can only be
            // added to a template that has an id.
            form = this.RenderPage<AuditTemplate>(p => p.Add(t => t.AuditTemplateId, templateId));
            // Each section is added with one question, so the audit gets two sections of one
            // question each.
            foreach (var (section, question) in new[] { ("Berths", "Are the fenders sound?"), ("Cranes", "Is the load chart posted?") })
            {
                // The first "Add New" on the form opens the new-section dialog, whose one input is
                // the section's name.
                ClickInPage(form, "Add New");
                this.DialogInputs(1)[0].Change(section);
                this.ClickInDialog("Save");
                this.WaitForDialogsClosed();
                // The new section is selected in the first section card, so the question's "Add
                // New" applies to it.
                form.WaitForAssertion(() => form.FindAll(".section-card")[0].QuerySelectorAll(".section").First(d => d.TextContent.Contains(section)).Click(), Wait);
                // The last "Add New" on the page is the question's. It is retried until it is no
                // longer disabled, which it stays until a section is selected.
                form.WaitForAssertion(() => form.FindAll("button").Last(b => b.TextContent.Trim() == "Add New" && !b.HasAttribute("disabled")).Click(), Wait);
                this.DialogInputs(1)[0].Change(section + " check");
                this.ClickInDialog("Save");
                this.WaitForDialogsClosed();
                // After the question dialog closes, the form's first textarea holds the question
                // text. The last Save on the page stores it.
                form.WaitForAssertion(() => form.FindAll("textarea")[0].Change(question), Wait);
                form.FindAll("button").Last(b => b.TextContent.Trim() == "Save").Click();
                // The next section is only added once this question is stored, so the two rounds
                // cannot overlap.
                await this.WaitForApiAsync("audittemplatesectionquestion", questions => questions.Any(q => Text(q, "question") == question));
            }

            // `CreateAuditAsync` makes and starts the audit on the dashboard dialog, then disposes
            // that dashboard.
            var auditId = await this.CreateAuditAsync("Harbour audit", "Harbour template");
            // Any call to `getContainerChildrenTotalWidth` is answered with 600, so the audit
            // layout's width query gets a value.
            this.JSInterop.Setup<double>("getContainerChildrenTotalWidth", _ => true).SetResult(600);
            var page = this.RenderPage<AuditLayout>();
            // The layout is re-rendered with a body holding the findings page for the new audit.
            // Sequence numbers 0 and 1 are the component and its one attribute.
            page.Render(p => p.Add(l => l.Body, b =>
            {
                b.OpenComponent<AuditFindings>(0);
                b.AddAttribute(1, "AuditId", auditId);
                b.CloseComponent();
            }));

            // Both sections of the form-made template became tabs of the audit, each at 0%
            // answered.
            page.WaitForAssertion(() => Assert.Equal(new[] { "Berths (0%)", "Cranes (0%)" }, page.FindAll("[role='tab']").Select(t => t.TextContent.Trim())), Wait);
            // A navigation link to the audit's review-and-approval route, whose text ends with "
            // Approval", appears because the template requires approval.
            page.WaitForAssertion(() => Assert.Contains(page.FindAll("a.nav-link"), a => a.GetAttribute("href") == $"assured/review-and-approval/{auditId}" && a.TextContent.Trim().EndsWith(" Approval")), Wait);
            // The first section's question is found by its text, since the audit now has two
            // questions.
            var questionId = Id(this.QuestionsOf(auditId).Single(q => Text(q, "question") == "Are the fenders sound?"), "auditSectionQuestionId");
            // The layout page holds the findings page, so the helpers can find the question and
            // finding cards within it.
            this.AnswerQuestion(page, questionId, "Fenders of berths 1 to 4", "Berth 2 fender split");
            // The finding is scored "Major", which fills drop-down 1 of the finding dialog from
            // the scoring set made above.
            await this.AddFindingAsync(page, questionId, "Split fender", "The fender of berth 2 is split", score: "Major");
            // Only one finding exists on the audit, so the single finding card is that one.
            page.WaitForAssertion(() => page.Find(".finding-card").Click(), Wait);
            this.ClickInDialog("Attachments");
            // The upload control exists once the attachments dialog has rendered. It is waited for
            // before files are sent to it.
            this.Dialogs.WaitForAssertion(() => this.Dialogs.FindComponent<InputFile>(), Wait);
            this.Dialogs.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText("Photo of the fender", "fender.txt", contentType: "text/plain"));

            // The finding's id is looked up by its name so the stored document can be tied to it.
            var findingId = Text(this.Api.Store.All("auditsectionquestionfinding").Single(f => Text(f, "name") == "Split fender"), "auditSectionQuestionFindingId");
            // The document record must name this finding and keep the uploaded file name.
            await this.WaitForApiAsync("auditsectionquestionfindingdocument", documents => documents.Any(d => Text(d, "auditSectionQuestionFindingId") == findingId && Text(d, "fileName") == "fender.txt"));
        }

        /// <summary>
        /// The toolbar's "View Attachments" lists the question's and the finding's attachments beside the audit's own: a picture
        /// uploaded there is shown among the images only, downloaded back as sent, marked featured and deleted; a link added is
        /// listed among the files and deleted.
        /// </summary>
        [Fact]
        public async Task Audit_ViewAttachments_ListsTheQuestionsAndFindingsBesideItsOwn_UploadedLinkedFeaturedAndDeleted()
        {
            // The seeded audit has an answered question and one finding, "Loose rail", whose
            // attachments are added below.
            await this.SeedAuditAsync("Berth audit");
            // The layout's width query is answered before the layout is rendered.
            this.JSInterop.Setup<double>("getContainerChildrenTotalWidth", _ => true).SetResult(600);
            var page = this.RenderPage<AuditLayout>();
            page.Render(p => p.Add(l => l.Body, b =>
            {
                b.OpenComponent<AuditFindings>(0);
                b.AddAttribute(1, "AuditId", this.AuditId);
                b.CloseComponent();
            }));
            // Opening the question card brings up the question dialog, whose Attachments button
            // opens its uploader.
            page.WaitForAssertion(() => page.Find($"[class*='{this.QuestionId}'] .e-card").Click(), Wait);
            this.ClickInDialog("Attachments");
            // The question's uploader is enabled once its attachments have been read, as a user sees it.
            this.Dialogs.WaitForAssertion(() => Assert.DoesNotContain("e-disabled", this.Dialogs.Find(".e-upload").ClassName), Wait);
            // A small text file is uploaded as the question's attachment.
            this.Dialogs.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText("Rail bolts", "rail.txt", contentType: "text/plain"));
            // The upload is waited for in the store, because the question's attachments are a
            // resource the client does not list.
            await this.WaitForStoreAsync("auditsectionquestionattachment", a => a.Any(d => Text(d, "auditSectionQuestionId") == this.QuestionId.ToString()));
            this.ClickInDialog("Close");
            this.WaitForDialogsClosed();
            // With the question dialog closed, the finding's card opens the finding dialog.
            page.WaitForAssertion(() => page.Find(".finding-card").Click(), Wait);
            this.ClickInDialog("Attachments");
            this.Dialogs.WaitForAssertion(() => this.Dialogs.FindComponent<InputFile>(), Wait);
            // A second text file is uploaded, this one as the finding's document.
            this.Dialogs.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText("Rail gap", "gap.txt", contentType: "text/plain"));
            // Both uploads must be stored before the audit's own attachments dialog is opened, or
            // its lists could miss them.
            await this.WaitForStoreAsync("auditsectionquestionfindingdocument", a => a.Any(d => Text(d, "auditSectionQuestionFindingId") == this.FindingId.ToString()));
            this.ClickInDialog("Close");
            this.WaitForDialogsClosed();

            // The toolbar's drop-down is opened first, because its "attachments" item only exists
            // while the menu is shown.
            page.WaitForAssertion(() => page.Find("#auditdropdown").Click(), Wait);
            page.WaitForAssertion(() => page.Find("li#attachments").Click(), Wait);
            // The files grid lists the question's file beside the finding's.
            this.Dialogs.WaitForAssertion(() => Assert.Contains("rail.txt", this.Dialogs.Find(".e-grid").TextContent), Wait);
            // The finding's file is checked without a retry, because the grid has already rendered
            // once the first name is present.
            Assert.Contains("gap.txt", this.Dialogs.Find(".e-grid").TextContent);
            // The images load after the files: the picture is uploaded once they are shown, as a user sees them.
            this.Dialogs.WaitForAssertion(() => this.Dialogs.Find(".image-gallery-empty"), Wait);
            // These are arbitrary bytes uploaded as an image. They are only compared back byte for
            // byte when downloaded.
            var picture = new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 1, 2, 3 };
            this.Dialogs.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary(picture, "mooring.png", contentType: "image/png"));
            // The uploaded picture is the gallery's only image name.
            this.Dialogs.WaitForAssertion(() => Assert.Equal(new[] { "mooring.png" }, this.Dialogs.FindAll(".image-name").Select(n => n.TextContent)), Wait);
            // A picture goes to the gallery only, so the files grid must not list it.
            Assert.DoesNotContain("mooring.png", this.Dialogs.Find(".e-grid").TextContent);

            this.PickInImageMenu("download");
            // The browser is handed the bytes (waited for on the renderer, which records the calls as it makes them).
            this.Dialogs.WaitForAssertion(() => Assert.Single(this.JSInterop.Invocations["downloadFromByteArray"]), Wait);
            // The first argument of the recorded call is serialized with web options, so its
            // property is read as `byteArray`. System.Text.Json writes a `byte[]` as base64.
            var download = JsonSerializer.SerializeToNode(this.JSInterop.Invocations["downloadFromByteArray"].Single().Arguments[0], JsonSerializerOptions.Web);
            // The bytes handed to the browser must match the uploaded ones exactly, compared as
            // base64.
            Assert.Equal(Convert.ToBase64String(picture), download["byteArray"]?.ToString());
            // Marking the picture featured saves it, and the gallery is drawn again. That is why
            // `PickInImageMenu` reopens the menu when needed.
            this.PickInImageMenu("toggleFeatured");
            // A picture uploaded in this dialog is stored as the audit's own attachment, keyed by
            // `auditId`, with `featured` now true.
            await this.WaitForStoreAsync("auditattachment", a => a.Any(d => Text(d, "auditId") == this.AuditId.ToString() && Text(d, "featured") == "true"));
            this.Dialogs.WaitForAssertion(() => this.Dialogs.Find(".image-featured"), Wait);
            // Deleting asks for confirmation, which is answered Yes on the next line.
            this.PickInImageMenu("delete");
            this.ClickInDialog("Yes");
            // No image names are left after the delete.
            this.Dialogs.WaitForAssertion(() => Assert.Empty(this.Dialogs.FindAll(".image-name")), Wait);

            // A link is added through the dialog's link form, by display name and address.
            this.DialogInput("Display name").Change("Mooring plan");
            this.DialogInput("Paste link").Change("https://files.example/mooring");
            // The link form has no button used here, so the form around the link input is
            // submitted directly.
            this.Dialogs.Find("input[placeholder='Paste link']").Closest("form").Submit();
            this.Dialogs.WaitForAssertion(() => Assert.Contains("Mooring plan", this.Dialogs.Find(".e-grid").TextContent), Wait);
            // The link's row is found by its display name, and its Delete is clicked.
            ClickInRow(this.Dialogs, "Mooring plan", "Delete");
            this.ClickInDialog("Yes");
            this.Dialogs.WaitForAssertion(() => Assert.DoesNotContain("Mooring plan", this.Dialogs.Find(".e-grid").TextContent), Wait);
            // Deleting the audit's link leaves the question's file listed.
            Assert.Contains("rail.txt", this.Dialogs.Find(".e-grid").TextContent);
            // Both the picture and the link were audit attachments. Once both are deleted, the
            // store holds none for this audit.
            Assert.DoesNotContain(this.Api.Store.All("auditattachment"), d => Text(d, "auditId") == this.AuditId.ToString());
        }

        /// <summary>
        /// A question's and a finding's picture marked featured in View Attachments stay listed by their audit, featured, when
        /// the dialog is opened again.
        /// </summary>
        [Fact]
        public async Task Audit_AQuestionsAndAFindingsPictureMarkedFeatured_StayListedFeaturedInViewAttachments()
        {
            // Besides the seed, one picture is added to the question and one to the finding,
            // through their UI services rather than dialogs.
            await this.SeedAuditAsync("Ramp audit");
            await this.Service<IQuestionUiService>().UploadDocumentAsync(FileForm("ramp.png", "image/png", Png), this.QuestionId);
            await this.Service<IFindingUiService>().UploadFileAsync(this.FindingId, FileForm("crack.png", "image/png", Png));
            // The attachments dialog's view model is driven without markup. The third argument to
            // `InitAsync` is false, as the toolbar opens it.
            var dialog = this.Service<AttachmentsModalViewModel>();
            await dialog.InitAsync(this.AuditId, this.Service<IAuditAttachmentsUiService>(), false);
            // The loop runs over a copy, so it does not depend on `Images` staying the same while
            // each picture is toggled.
            foreach (var image in dialog.Images.ToList())
            {
                await dialog.ToggleFeatured(image);
            }

            // A second view model instance reads everything anew, so the result cannot come from
            // the first instance's state.
            var reopened = this.Service<AttachmentsModalViewModel>();
            await reopened.InitAsync(this.AuditId, this.Service<IAuditAttachmentsUiService>(), false);
            // Both pictures come back featured: the finding's "crack.png" first, then the
            // question's "ramp.png".
            Assert.Equal(new[] { "crack.png True", "ramp.png True" }, reopened.Images.Select(i => $"{i.Name} {i.Featured}"));
        }

        /// <summary>A picture uploaded in the audit's "View Attachments" is drawn there from its own bytes.</summary>
        [Fact]
        public async Task Audit_ViewAttachments_DrawsAnUploadedPictureFromItsBytes()
        {
            // The audit is made without a finding, so the dialog's gallery starts empty.
            await this.SignInAsync();
            await this.CreateTemplateAsync("Quay audit template", false, Array.Empty<string>(), ("Quay", "Bollards", "Are the bollards sound?"));
            var auditId = await this.CreateAuditAsync("Quay audit", "Quay audit template");
            // The findings page is rendered first, because the dialog is opened from the audit's
            // pages.
            this.RenderPage<AuditFindings>(p => p.Add(c => c.AuditId, auditId));

            // Opened as the audit's toolbar opens it.
            await this.Dialogs.InvokeAsync(() => { _ = this.Service<IAssuredModalUiService>().ShowAuditAttachmentsModal(auditId, this.Service<IAuditAttachmentsUiService>(), false); });
            // The empty gallery shows that the images have loaded. The upload is made only after
            // that, as a user would make it.
            this.Dialogs.WaitForAssertion(() => this.Dialogs.Find(".image-gallery-empty"), Wait);
            this.Dialogs.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary(Png, "bollard.png", contentType: "image/png"));

            // The image source is a data URL of the uploaded bytes in base64, so the picture is
            // drawn from what was sent rather than from a link.
            this.Dialogs.WaitForAssertion(() => Assert.Equal("data:image/png;base64," + Convert.ToBase64String(Png), this.Dialogs.Find(".image-container img").GetAttribute("src")), Wait);
        }

        [Fact]
        public async Task Audit_AFindingsAttachmentAndNote_AreStored()
        {
            // The seeded finding is the only card on the page, and both its attachment and its
            // note are added below.
            await this.SeedAuditAsync("Crane audit");
            var page = this.RenderPage<AuditFindings>(p => p.Add(c => c.AuditId, this.AuditId));

            // The finding card opens the finding dialog, whose Attachments button reveals the
            // upload control.
            page.WaitForAssertion(() => page.Find(".finding-card").Click(), Wait);
            this.ClickInDialog("Attachments");
            this.Dialogs.WaitForAssertion(() => this.Dialogs.FindComponent<InputFile>(), Wait);
            this.Dialogs.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText("Photo of the hook", "hook.txt", contentType: "text/plain"));
            // The document must be stored against the seeded finding's id.
            await this.WaitForApiAsync("auditsectionquestionfindingdocument", documents => documents.Any(d => Text(d, "auditSectionQuestionFindingId") == this.FindingId.ToString()));

            // The notepad tab is found by its text and clicked once the dialog's tabs have
            // rendered.
            this.Dialogs.WaitForAssertion(() => this.Dialogs.FindAll("[role='tab']").First(t => t.TextContent.Contains("COMET Notepad")).Click(), Wait);
            // The notepad renders again as the tab switch is handled; the item's button is clicked on the renderer's dispatcher.
            await ClickAsync(this.Dialogs, "Negatively");
            // The note stored for this finding carries code "C1", the same code `AddFindingAsync`
            // checks after the same click.
            await this.WaitForStoreAsync("auditfindingnote", notes => notes.Any(n => Text(n, "auditSectionQuestionFindingId") == this.FindingId.ToString() && Text(n, "code") == "C1"));
        }

        /// <summary>Noting a second finding after the first writes the second's own note and leaves the first's as it was.</summary>
        [Fact]
        public async Task Audit_NotingTwoFindingsInTurn_StoresANoteForEach()
        {
            // The seed gives the question "Loose rail", and a second finding, "Worn cable", is
            // added on the same question.
            await this.SeedAuditAsync("Winch audit");
            await this.AddFindingAsync(this.RenderPage<AuditFindings>(p => p.Add(c => c.AuditId, this.AuditId)), this.QuestionId, "Worn cable", "The winch cable is worn");
            // The page is disposed, so it no longer reacts while the view models are driven
            // directly below.
            await this.DisposeComponentsAsync();
            // The findings are read through the REST service: one section with one question
            // holding both findings.
            var findings = (await this.Service<IAuditRestService>().GetByIdAsync(this.AuditId)).AuditSections.Single().AuditSectionQuestions.Single().AuditSectionQuestionFindings;
            // The notepad item's view model is resolved from the container and initialised before
            // its state is set.
            var item = this.Service<Comet.Application.Assured.AuditNotepadItemViewModel>();
            item.Init();

            // The finding service's current finding decides which finding the item's note is
            // written for.
            this.Service<IFindingUiService>().LoadCurrentFinding(findings.Single(f => f.Name == "Loose rail"));
            // The item's code is set once, to "C1", and the item keeps it for both findings.
            await item.SetStateAsync(new Comet.Model.NotepadRootMap.NotepadRootMapModel { Code = "C1" });
            // Selecting Negative writes the first finding's note.
            await item.OnInfluenceSelected(InfluenceEnum.Influence.Negative);
            var worn = findings.Single(f => f.Name == "Worn cable");
            // The current finding is switched without setting the state again, so the item's code
            // stays "C1".
            this.Service<IFindingUiService>().LoadCurrentFinding(worn);
            await item.OnInfluenceSelected(InfluenceEnum.Influence.Positive);

            // The second finding gets a note of its own.
            await this.WaitForStoreAsync("auditfindingnote", notes => notes.Any(n => Text(n, "auditSectionQuestionFindingId") == worn.AuditSectionQuestionFindingId.ToString()));
            // The first finding's "C1" note is still in the store after the second is written.
            Assert.Contains(this.Api.Store.All("auditfindingnote"), n => Text(n, "auditSectionQuestionFindingId") == this.FindingId.ToString() && Text(n, "code") == "C1");
        }

        /// <summary>A finding scored Major shows its score's name on its COMET Notepad tab once the page is opened again.</summary>
        [Fact]
        public async Task Audit_AFindingScoredMajor_ShowsItsScoreOnItsNotepadAfterAReload()
        {
            // The template's scoring set holds "Major" and "Minor", in that order.
            await this.SeedAuditAsync("Hatch audit", findingScores: new[] { "Major", "Minor" });
            // The new finding is scored "Major" in its dialog.
            await this.AddFindingAsync(this.RenderPage<AuditFindings>(p => p.Add(c => c.AuditId, this.AuditId)), this.QuestionId, "Broken hatch", "Hatch cannot be closed", score: "Major");
            // The page is disposed so the reload below starts from a fresh render.
            await this.DisposeComponentsAsync();

            // The page is rendered again, so the score shown must come from what was stored.
            var page = this.RenderPage<AuditFindings>(p => p.Add(c => c.AuditId, this.AuditId));
            // The new finding's card is found by its name among the two cards.
            page.WaitForAssertion(() => page.FindAll(".finding-card").First(c => c.TextContent.Contains("Broken hatch")).Click(), Wait);
            // The dialog has loaded the finding once it offers the audit's scores.
            this.Dialogs.WaitForAssertion(() => Assert.True(this.Dialogs.FindAll("[role='tab']").Any() && !this.Dialogs.FindAll("#score-disabled").Any()), Wait);
            // The tab is clicked on the renderer's dispatcher, so no render falls between finding
            // it and clicking it.
            await this.Dialogs.InvokeAsync(() => this.Dialogs.FindAll("[role='tab']").First(t => t.TextContent.Contains("COMET Notepad")).Click());

            // The paragraph labelled "Finding Score:" shows the score's name in its `span.ml-1`.
            this.Dialogs.WaitForAssertion(() => Assert.Equal("Major", this.Dialogs.FindAll("p").First(p => p.TextContent.Contains("Finding Score:")).QuerySelector("span.ml-1").TextContent.Trim()), Wait);
        }

        /// <summary>
        /// Two findings of one question list oldest first, each dated when made; the newer one, saved again in its dialog, keeps its date.
        /// </summary>
        [Fact]
        public async Task Audit_TwoFindingsOfAQuestion_ListOldestFirst()
        {
            // The time is taken before seeding, so it is a lower bound for the first finding's
            // `Created`.
            var start = DateTime.UtcNow;
            await this.SeedAuditAsync("Hold audit");
            var page = this.RenderPage<AuditFindings>(p => p.Add(c => c.AuditId, this.AuditId));

            // "Wet hold" is saved a second time with a new description, which `AddFindingAsync`
            // does when `revised` is given.
            await this.AddFindingAsync(page, this.QuestionId, "Wet hold", "Water in the hold", revised: "Water in the aft hold");

            // The cards' descriptions show the findings' names, oldest first: "Loose rail", then
            // "Wet hold".
            page.WaitForAssertion(() => Assert.Equal(new[] { "Loose rail", "Wet hold" }, page.FindAll(".finding-card .card-description").Select(d => d.TextContent.Trim())), Wait);
            // The stored findings are read back through the REST service to compare their
            // `Created` times.
            var findings = (await this.Service<IAuditRestService>().GetByIdAsync(this.AuditId)).AuditSections.Single().AuditSectionQuestions.Single().AuditSectionQuestionFindings;
            // `InRange` is inclusive. The assertion holds when "Loose rail" was created no earlier
            // than the start and no later than "Wet hold", even after "Wet hold" was saved again.
            Assert.InRange(findings.Single(f => f.Name == "Loose rail").Created, start, findings.Single(f => f.Name == "Wet hold").Created);
        }

        /// <summary>A reference file added to the template in its editor is listed by "View Reference Files" of its audit's question.</summary>
        [Fact]
        public async Task Audit_AQuestionsReferenceFiles_AreTheTemplatesFiles()
        {
            // The template is made through services, and its reference file is then added in the
            // template editor.
            await this.SignInAsync();
            await this.CreateTemplateAsync("Rail template", false, Array.Empty<string>(), ("Main deck", "Guard rails", "Are the guard rails fitted?"));
            // The template id comes from the unarchived list, by name.
            var templateId = Id((await this.ListAsync("audittemplate/unarchived")).Single(t => Text(t, "name") == "Rail template"), "auditTemplateId");
            var editor = this.RenderPage<AuditTemplate>(p => p.Add(t => t.AuditTemplateId, templateId));
            // The Reference Files button is matched on the start of its text.
            editor.WaitForAssertion(() => editor.FindAll("button").First(b => b.TextContent.Trim().StartsWith("Reference Files")).Click(), Wait);
            // A display name and a link are entered in the dialog, and Add stores the reference
            // file.
            this.DialogInput("Display Name").Change("Rail standard");
            this.DialogInput("Paste link here").Change("https://example.com/rail-standard");
            this.ClickInDialog("Add");
            // The file's name shown in the dialog means it has been added, so the dialog can be
            // closed.
            this.WaitForDialogText("Rail standard");
            this.ClickInDialog("Close");
            // The editor is disposed before the dashboard is rendered by `CreateAuditAsync`.
            await this.DisposeComponentsAsync();
            // The audit is made only after the reference file has been added to its template.
            var auditId = await this.CreateAuditAsync("Rail audit", "Rail template");
            // The template has one question, so the audit's one question is taken.
            var questionId = Id(this.QuestionsOf(auditId).Single(), "auditSectionQuestionId");

            var page = this.RenderPage<AuditFindings>(p => p.Add(c => c.AuditId, auditId));
            page.WaitForAssertion(() => page.Find($"[class*='{questionId}'] .e-card").Click(), Wait);
            // The question dialog's "View Reference Files" opens the list of the template's files.
            this.ClickInDialog("View Reference Files");

            // Exactly the one reference file added in the editor is listed.
            this.Dialogs.WaitForAssertion(() => Assert.Equal(new[] { "Rail standard" }, this.Dialogs.FindAll(".document-list-item p").Select(p => p.TextContent.Trim())), Wait);
        }

        /// <summary>An audit given two criteria on Create Audit offers both in its question's criteria box.</summary>
        [Fact]
        public async Task Audit_GivenTwoCriteriaOnCreate_OffersBothOnItsQuestion()
        {
            // Two audit criteria are stored through the criteria UI service before the audit is
            // made.
            await this.SignInAsync();
            foreach (var criterion in new[] { "Fire safety", "Working at height" })
            {
                await this.Service<IAuditCriteriaUiService>().PostAuditCriteriaAsync(new AuditCriteriaUpdateModel { Name = criterion });
            }

            await this.CreateTemplateAsync("Mast template", false, Array.Empty<string>(), ("Mast", "Ladders", "Are the mast ladders sound?"));
            // A location is needed, because the new audit's `LocationId` is picked from the
            // dialog's loaded locations.
            await this.Service<ILocationRestService>().PostAsync(new LocationUpdateModel { Name = "Mast site" });
            // The Create Audit dialog's view model is driven directly. `InitAsync` is given
            // `Guid.Empty` and null, and then the new audit's fields are set by hand.
            var auditDialog = this.Service<AuditDialogViewModel>();
            await auditDialog.InitAsync(Guid.Empty, null);
            auditDialog.Audit.Title = "Mast audit";
            // The location and template ids are taken from the lists `InitAsync` loaded, by name.
            auditDialog.Audit.LocationId = auditDialog.Locations.Single(l => l.Name == "Mast site").LocationId;
            auditDialog.Audit.AuditTemplateId = auditDialog.AuditTemplates.Single(t => t.Name == "Mast template").AuditTemplateId;
            // Every criterion's id is selected.
            auditDialog.SelectedAuditCriteria = auditDialog.AuditCriteria.Select(c => c.AuditCriteriaId).ToList();
            // `CreateAudit` stores the audit and fills in its `AuditId`, which is read on the next
            // two lines.
            await auditDialog.CreateAudit();
            // The audit state service is initialised on the new audit before the question dialog
            // is initialised.
            await this.Service<IAuditStateUiService>().InitAsync(auditDialog.Audit.AuditId);
            // The audit's one question is read back through the REST service.
            var question = (await this.Service<IAuditRestService>().GetByIdAsync(auditDialog.Audit.AuditId)).AuditSections.Single().AuditSectionQuestions.Single();

            var questionDialog = this.Service<QuestionDialogViewModel>();
            // The question dialog is initialised on that question, with null and false for its
            // other arguments.
            await questionDialog.Init(null, question, false);

            // The names are sorted, so the check does not depend on the order the criteria come
            // back in.
            Assert.Equal(new[] { "Fire safety", "Working at height" }, questionDialog.AuditCriteria.Select(c => c.Name).Order());
        }

        /// <summary>A template saved on its form with "Allow editing during audit/inspection?" ticked offers "Add New" on its audits' sections.</summary>
        [Fact]
        public async Task Audit_FromATemplateAllowingEdits_OffersAddNew()
        {
            // A scoring set is stored first, because the form's Finding drop-down must have an
            // entry to pick.
            await this.SignInAsync();
            await this.Service<IScoringSetRestService>().PostAsync(new ScoringSetModel { Name = "Winch scores" });
            var form = this.RenderPage<AuditTemplate>(p => p.Add(t => t.AuditTemplateId, (Guid?)null));
            form.WaitForAssertion(() => form.Find("input[placeholder='Name*']").Change("Winch template"), Wait);
            Pick(form, "Select Type*", "Audit");
            Pick(form, "Finding*", "Winch scores");
            // "Allow editing during audit/inspection?" is ticked on the form before the template
            // is saved.
            form.FindAll("label.e-checkbox-wrapper").Single(l => l.TextContent.Contains("Allow editing during audit/inspection?")).QuerySelector("input").Change(true);
            ClickInPage(form, "Save");
            await this.WaitForApiAsync("audittemplate/unarchived", templates => templates.Any(t => Text(t, "name") == "Winch template"));
            var templateId = Id((await this.ListAsync("audittemplate/unarchived")).Single(t => Text(t, "name") == "Winch template"), "auditTemplateId");
            // One section without questions is added through the service, so the audit has a
            // section to offer "Add New" on.
            await this.Service<IAuditTemplateSectionRestService>().PostAsync(new AuditTemplateSectionModel { AuditTemplateId = templateId, Name = "Winch", Order = 1 });
            // The form is disposed before `CreateAuditAsync` renders the dashboard.
            await this.DisposeComponentsAsync();
            var auditId = await this.CreateAuditAsync("Winch audit", "Winch template");

            var page = this.RenderPage<AuditFindings>(p => p.Add(c => c.AuditId, auditId));

            // Any button reading "Add New" satisfies the check.
            page.WaitForAssertion(() => Assert.Contains(page.FindAll("button"), b => b.TextContent.Trim() == "Add New"), Wait);
        }

        /// <summary>The administrator deletes the audit from its toolbar's menu, and restores it from there when it is opened again.</summary>
        [Fact]
        public async Task Audit_TheAdministrator_DeletesAndRestoresItFromItsToolbar()
        {
            // The seeded audit is started, with one finding, and is deleted and then restored by
            // the signed-in administrator.
            await this.SeedAuditAsync("Gangway audit");
            // The layout's width query is answered before the layout is rendered in either round.
            this.JSInterop.Setup<double>("getContainerChildrenTotalWidth", _ => true).SetResult(600);
            // Each round gives the menu item's text, the verb in the success toast, and the
            // `isDeleted` value expected afterwards. The first round deletes, the second restores.
            foreach (var (item, done, deleted) in new[] { ("Delete Audit", "deleted", "true"), ("Restore Audit", "restored", "false") })
            {
                // The layout is rendered afresh in each round, so its toolbar reflects the audit's
                // deleted state.
                var page = this.RenderPage<AuditLayout>();
                page.Render(p => p.Add(l => l.Body, b =>
                {
                    b.OpenComponent<AuditFindings>(0);
                    b.AddAttribute(1, "AuditId", this.AuditId);
                    b.CloseComponent();
                }));
                // The header shows the audit's title once the audit has loaded, and only then is
                // its menu opened.
                page.WaitForAssertion(() => Assert.Equal("Gangway audit", page.Find("header h1").TextContent.Trim()), Wait);
                // The drop-down is clicked on the renderer's dispatcher, so no render falls
                // between finding it and clicking it.
                await page.InvokeAsync(() => page.Find("#auditdropdown").Click());

                // The same `li#delete` item reads "Delete Audit" in the first round and "Restore
                // Audit" in the second, and is enabled in both.
                page.WaitForAssertion(() => Assert.Equal((item, false), (page.Find("li#delete").TextContent.Trim(), page.Find("li#delete").ClassList.Contains("e-disabled"))), Wait);
                // The toast is listened for before the click, so it cannot be missed.
                // `Timeout(Wait)` fails the await if the toast never comes.
                var toast = this.Service<IToastUiService>().Toasts.FirstAsync(t => t.Content == $"The audit was {done} successfully").Timeout(Wait).ToTask();
                await page.InvokeAsync(() => page.Find("li#delete").Click());
                // The confirmation is answered Yes, which carries out the delete or the restore.
                this.ClickInDialog("Yes");
                await toast;
                // The store's `isDeleted` text is "true" after the delete and "false" after the
                // restore.
                Assert.Equal(deleted, Text(this.Api.Store.Get("audit", this.AuditId), "isDeleted"));
                // The page is disposed so the next round renders a fresh layout.
                await this.DisposeComponentsAsync();
            }
        }

        [Fact]
        public async Task Review_SelectingAFinding_SendsItForInvestigation()
        {
            // The question is seeded completed, which the review step needs before its finding can
            // be selected.
            await this.SeedAuditAsync("Galley audit", completed: true);
            var page = this.RenderPage<Review>(p => p.Add(c => c.AuditId, this.AuditId));

            // Clicking the finding card's completion mark selects the finding to send.
            page.WaitForAssertion(() => page.Find(".finding-card .question-complete").Click(), Wait);
            page.WaitForAssertion(() => page.Find(".send-button").Click(), Wait);

            // Sending makes an investigation carrying the audit's id.
            await this.WaitForApiAsync("investigation", investigations => investigations.Any(i => Text(i, "auditId") == this.AuditId.ToString()));
        }

        [Fact]
        public async Task Summary_ShowsTheAuditInItsForm()
        {
            // The question is seeded completed before the summary is shown.
            await this.SeedAuditAsync("Cargo hold audit", completed: true);

            var page = this.RenderPage<Summary>(p => p.Add(c => c.AuditId, this.AuditId));

            // The summary's form shows the audit's title as the value of one of its inputs.
            page.WaitForAssertion(() => Assert.Contains(page.FindAll("input"), i => i.GetAttribute("value") == "Cargo hold audit"), Wait);
        }

        /// <summary>The closed audit's Reopen Audit is offered to the administrator who closed it, and disabled for a user who may only read audits.</summary>
        [Fact]
        public async Task Summary_OfAClosedAudit_OffersReopenToTheModuleAdminOnly()
        {
            // The seeded question is completed, so the audit can be closed from its summary.
            await this.SeedAuditAsync("Bilge audit", completed: true);
            var page = this.RenderPage<Summary>(p => p.Add(c => c.AuditId, this.AuditId));
            // Closing the audit from the summary makes Reopen Audit appear.
            await ClickAsync(page, "Close Audit");
            // The administrator who closed the audit finds Reopen Audit enabled.
            page.WaitForAssertion(() => Assert.False(page.FindAll("button").Single(b => b.TextContent.Trim() == "Reopen Audit").HasAttribute("disabled")), Wait);
            // A second user is made, holding only the module's Access and Read permissions,
            // combined and cast to a `PermissionSet`.
            var reader = await this.CreateUserAsync("Rita", "Reed", "rita.reed@comet.local", (PermissionSet)(AssuredPermissions.Access | AssuredPermissions.Read));
            // The page is disposed before signing in as the other user.
            await this.DisposeComponentsAsync();

            // After signing in as that user, the summary is rendered again for the same closed
            // audit.
            await this.SignInAsAsync(reader);
            page = this.RenderPage<Summary>(p => p.Add(c => c.AuditId, this.AuditId));

            // For this user, Reopen Audit is shown but disabled.
            page.WaitForAssertion(() => Assert.True(page.FindAll("button").Single(b => b.TextContent.Trim() == "Reopen Audit").HasAttribute("disabled")), Wait);
        }

        /// <summary>
        /// The finding sent for analysis from the review step is a draft of its maker, whose card "Send for Analysis" shows with
        /// the finding; once its "Create Investigation" dialog is saved, the card leads to an open investigation its maker investigates.
        /// </summary>
        [Fact]
        public async Task Analysis_ShowsTheDraftOfTheFindingsSent_WhichItsDialogMakesAnInvestigationOfItsMaker()
        {
            // The question is seeded completed, so the review step can send its finding.
            await this.SeedAuditAsync("Mooring audit", completed: true);
            // A location is stored, to be picked in the Create Investigation dialog.
            await this.CreateAsync("location", new { name = "Mooring deck" });
            var review = this.RenderPage<Review>(p => p.Add(c => c.AuditId, this.AuditId));
            review.WaitForAssertion(() => review.Find(".finding-card .question-complete").Click(), Wait);
            // Sending the selected finding makes the draft investigation shown on the analysis
            // page.
            review.WaitForAssertion(() => review.Find(".send-button").Click(), Wait);
            await this.WaitForApiAsync("investigation", all => all.Any(i => Text(i, "auditId") == this.AuditId.ToString()));
            // The review page is disposed before the analysis page is rendered.
            await this.DisposeComponentsAsync();

            var page = this.RenderPage<AnalysisPage>(p => p.Add(c => c.AuditId, this.AuditId));
            // The sent finding "Loose rail" is listed in the question container.
            page.WaitForAssertion(() => Assert.Contains("Loose rail", page.Find(".question-container").TextContent), Wait);
            // The card shows the draft's status code, DRA.
            Assert.Contains("Status: DRA", page.Find(".audit-question-card").TextContent);
            await ClickAsync(page, "Create Investigation");
            // Each field is found by its resource label, so the test follows the dialog's own
            // wording.
            await InFieldAsync(this.Dialogs, InvestigationResources.InvestigationNameReq, "input", input => input.Change("Mooring lines"));
            await PickInFieldAsync(this.Dialogs, InvestigationResources.LocationReq, "Mooring deck");
            await PickInFieldAsync(this.Dialogs, InvestigationResources.TypeReq, "Safety");
            WaitForLead(this.Dialogs);
            // Saving the dialog is followed by an OK, which closes the message it raises.
            await ClickAsync(this.Dialogs, "Save");
            await ClickAsync(this.Dialogs, "OK");

            // The card now offers "Go To Investigation", so the draft has become an investigation.
            page.WaitForAssertion(() => Assert.Contains("Go To Investigation", page.Find(".audit-question-card").TextContent), Wait);
            Assert.Contains("Investigator: Admin User", page.Find(".audit-question-card").TextContent);
            // The audit's single investigation has the name given, is investigated by the
            // signed-in user, and is open.
            var investigation = (await this.Services.GetRequiredService<IInvestigationRestService>().GetByAuditId(this.AuditId)).Single();
            Assert.Equal(("Mooring lines", true, false), (investigation.Name, investigation.IsInvestigator, investigation.IsClosed));
        }

        /// <summary>
        /// A full investigation made of a finding sent for analysis (its Create Investigation dialog set to the COMET format) opens its
        /// Audit Findings side bar from its toolbar, with the finding's question, and the note and attachment given in its dialog.
        /// </summary>
        [Fact]
        public async Task Analysis_AFullInvestigationOfAFinding_OpensItsAuditFindingsSideBar()
        {
            // The seeded question is left open for now, because the finding's attachment and note
            // are added first and it is completed afterwards.
            await this.SeedAuditAsync("Winch audit");
            await this.CreateAsync("location", new { name = "Winch deck" });
            var findings = this.RenderPage<AuditFindings>(p => p.Add(c => c.AuditId, this.AuditId));
            // The finding dialog is opened from its card, to add its attachment and its note.
            findings.WaitForAssertion(() => findings.Find(".finding-card").Click(), Wait);
            this.ClickInDialog("Attachments");
            this.Dialogs.WaitForAssertion(() => this.Dialogs.FindComponent<InputFile>(), Wait);
            this.Dialogs.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText("Photo of the rail", "rail.txt", contentType: "text/plain"));
            await this.WaitForApiAsync("auditsectionquestionfindingdocument", documents => documents.Any(d => Text(d, "auditSectionQuestionFindingId") == this.FindingId.ToString()));
            // The notepad tab is clicked once the dialog's tabs have rendered. Its "Negatively"
            // then writes the note waited for below.
            this.Dialogs.WaitForAssertion(() => this.Dialogs.FindAll("[role='tab']").First(t => t.TextContent.Contains("COMET Notepad")).Click(), Wait);
            await ClickAsync(this.Dialogs, "Negatively");
            await this.WaitForStoreAsync("auditfindingnote", notes => notes.Any(n => Text(n, "auditSectionQuestionFindingId") == this.FindingId.ToString()));
            this.ClickInDialog("Close");
            this.WaitForDialogsClosed();
            // The question is completed before the investigation is made, as the review step would
            // require.
            await this.CompleteQuestionAsync(findings, this.QuestionId);
            await this.DisposeComponentsAsync();
            // The draft investigation is made from the finding through the REST service, in place
            // of the review step's Send.
            await this.Service<IInvestigationRestService>().FromFindingPostAsync(this.AuditId, new List<Guid> { this.FindingId });
            var analysis = this.RenderPage<AnalysisPage>(p => p.Add(c => c.AuditId, this.AuditId));
            // The analysis page's Create Investigation opens the dialog for that draft.
            await ClickAsync(analysis, "Create Investigation");
            await InFieldAsync(this.Dialogs, InvestigationResources.InvestigationNameReq, "input", input => input.Change("Loose rails"));
            await PickInFieldAsync(this.Dialogs, InvestigationResources.LocationReq, "Winch deck");
            await PickInFieldAsync(this.Dialogs, InvestigationResources.TypeReq, "Safety");
            // The format radio whose value is "COM" is chosen.
            await InFieldAsync(this.Dialogs, InvestigationResources.InvestigationFormatReq, "input[value='COM']", radio => radio.Change("COM"));
            // The incident date and the start date are both set to today in the date input's
            // format.
            foreach (var date in new[] { InvestigationResources.IncidentDateReq, InvestigationResources.InvestigationStartDateReq })
            {
                await InFieldAsync(this.Dialogs, date, "input[type=date]", input => input.Change(DateTime.Today.ToString("yyyy-MM-dd")));
            }

            WaitForLead(this.Dialogs);
            // Saving this dialog raises two messages, each closed with OK.
            await ClickAsync(this.Dialogs, "Save");
            // Promoted to a full investigation, at the location picked.
            await ClickAsync(this.Dialogs, "OK");
            await ClickAsync(this.Dialogs, "OK");
            // The store must hold the investigation by its name with format "COM".
            await this.WaitForStoreAsync("investigation", all => all.Any(i => Text(i, "name") == "Loose rails" && Text(i, "format") == "COM"));
            var investigationId = Id(this.Api.Store.All("investigation").Single(i => Text(i, "name") == "Loose rails"), "investigationId");
            // The analysis page is disposed before the investigation's layout is rendered.
            await this.DisposeComponentsAsync();

            // The investigation layout also queries `getContainerChildrenTotalWidth`, so that call
            // is answered first.
            this.JSInterop.Setup<double>("getContainerChildrenTotalWidth", _ => true).SetResult(600);
            // The layout's body is the investigation's summary page for the new investigation.
            var page = this.RenderPage<InvestigationLayout>();
            page.Render(p => p.Add(l => l.Body, b =>
            {
                b.OpenComponent<InvestigationSummary>(0);
                b.AddAttribute(1, "InvestigationId", investigationId);
                b.CloseComponent();
            }));
            // The toolbar's Audit Findings button opens the side bar.
            await ClickAsync(page, InvestigationResources.AuditFindings);

            page.WaitForAssertion(() =>
            {
                // The side bar's text is read once per retry. All four checks must pass on the
                // same render.
                var sideBar = page.Find("#finding-side-bar").TextContent;
                // The finding's question, the note's text, the influence word and the attachment's
                // name must all be shown.
                Assert.Contains("Are the guard rails fitted?", sideBar);
                Assert.Contains("Communication Written", sideBar);
                Assert.Contains(InvestigationResources.Negatively, sideBar);
                Assert.Contains("rail.txt", sideBar);
            }, Wait);
        }

        /// <summary>An investigation card that the findings list hands another investigation (its list shifted) goes to the one it shows.</summary>
        [Fact]
        public async Task Analysis_AnInvestigationCardGivenAnotherInvestigation_GoesToTheOneItShows()
        {
            // The card is rendered without any audit, from investigation models made in memory.
            await this.SignInAsync();
            var shifted = new InvestigationModel { InvestigationId = Guid.NewGuid(), Name = "Loose rail", Status = "ACT", Format = "C60" };
            // The card is first rendered showing "Worn cable", with an investigation id of its
            // own.
            var card = this.RenderPage<InvestigationCard>(p => p.Add(c => c.Model, new InvestigationModel { InvestigationId = Guid.NewGuid(), Name = "Worn cable", Status = "ACT", Format = "C60" }));

            // The same card instance is given a new model, as a list does when its items shift.
            card.Render(p => p.Add(c => c.Model, shifted));
            // Clicking Go To Investigation navigates.
            await ClickAsync(card, "Go To Investigation");

            // The address ends with the id of the model now shown, not the one the card was first
            // given.
            Assert.EndsWith($"assured-lite-discover-and-analyse/{shifted.InvestigationId}", this.Services.GetRequiredService<NavigationManager>().Uri);
        }

        /// <summary>
        /// The analysis page, left once it has shown the findings sent for analysis, no longer follows the audit's investigations.
        /// </summary>
        [Fact]
        public async Task Analysis_Left_NoLongerFollowsTheAuditsInvestigations()
        {
            // The question is seeded completed, and an investigation is made of the finding, so
            // the analysis page has something to show.
            await this.SeedAuditAsync("Anchor audit", completed: true);
            await this.Service<IInvestigationRestService>().FromFindingPostAsync(this.AuditId, new List<Guid> { this.FindingId });
            // The state service's private investigations subject is read by reflection. If the
            // field is renamed or retyped, `GetField` or the cast fails, and so does the test.
            var investigations = (ReplaySubject<List<InvestigationModel>>)typeof(AuditStateUiService)
                .GetField("currentAuditInvestigationsSubject", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.Service<IAuditStateUiService>());
            var page = this.RenderPage<AnalysisPage>(p => p.Add(c => c.AuditId, this.AuditId));
            page.WaitForAssertion(() => Assert.Contains("Loose rail", page.Find(".question-container").TextContent), Wait);
            // While the analysis page shows the finding, something is subscribed to the audit's
            // investigations.
            Assert.True(investigations.HasObservers);

            // Disposing the page must end its subscription.
            await this.DisposeComponentsAsync();

            // No observer is left on the subject.
            Assert.False(investigations.HasObservers);
        }

        /// <summary>
        /// The Audit Findings side bar, open on the investigation of one of an audit's findings, names the investigation of its other
        /// finding once that one is loaded.
        /// </summary>
        [Fact]
        public async Task AuditFindingsSideBar_OpenAsAnotherInvestigationIsLoaded_NamesThatOne()
        {
            // The seeded audit has "Loose rail". The helper adds "Worn step" and makes an
            // investigation of each finding.
            await this.SeedAuditAsync("Davit audit");
            var investigationIds = await this.InvestigationsOfTwoFindingsAsync();
            // The ids come back with Loose rail's first, so zipping pairs each with its new name.
            foreach (var (investigationId, name) in investigationIds.Zip(new[] { "Loose rails", "Worn steps" }))
            {
                // The name is sent as a JSON-serialized string, meaning the value is quoted.
                await this.Service<IInvestigationUiService>().UpdateInvestigationByFieldAsync(investigationId, new AutoSaveFieldModel { FieldName = nameof(InvestigationModel.Name), FieldValue = JsonSerializer.Serialize(name) });
            }

            var state = this.Service<IInvestigationStateUiService>();
            // The state service is loaded with the first investigation before the side bar is
            // rendered.
            await state.InitAsync(investigationIds[0]);
            var sideBar = this.RenderPage<QuestionFindingSidebar>();
            // The side bar is toggled open on the renderer's dispatcher.
            await sideBar.InvokeAsync(() => this.Service<IInvestigationToolbarUiService>().ToggleFindingSidebar());
            // The heading ends with the first investigation's name.
            sideBar.WaitForAssertion(() => Assert.EndsWith("Loose rails", sideBar.Find("#finding-side-bar h2").TextContent), Wait);

            // The second investigation is loaded into the same state service, without rendering
            // the side bar again.
            await state.InitAsync(investigationIds[1]);

            // The open side bar's heading follows the newly loaded investigation.
            sideBar.WaitForAssertion(() => Assert.EndsWith("Worn steps", sideBar.Find("#finding-side-bar h2").TextContent), Wait);
            // The side bar also shows the second finding's description.
            Assert.Contains("Step by the davit is worn", sideBar.Find("#finding-side-bar").TextContent);
        }

        [Fact]
        public async Task Reporting_EmbedsTheAssuredReport()
        {
            // Signing in is enough for this test, because the report needs no audit.
            await this.SignInAsync();

            var page = this.RenderPage<AssuredReport>();

            // The frame shows the stand-in's page for the report (Power BI itself is an outside service).
            page.WaitForAssertion(() => Assert.NotNull(page.Find("iframe[title='AssuredReport']").GetAttribute("src")), Wait);
            // The frame's address is fetched, and the page it returns carries the report's
            // heading.
            Assert.Contains("<h1>AssuredReport</h1>", await this.Http.GetStringAsync(page.Find("iframe[title='AssuredReport']").GetAttribute("src")));
        }

        /// <summary>
        /// Picks the item of the one image's menu in the attachments dialog; the menu is opened again while the gallery, drawn anew
        /// as a save reloads it, has closed it.
        /// </summary>
        private void PickInImageMenu(string itemId) =>
            this.Dialogs.WaitForAssertion(() =>
            {
                // If the item is not in the markup, the menu is closed, so its button is clicked
                // to open it.
                if (this.Dialogs.FindAll($".image-menu li#{itemId}").Count == 0)
                {
                    // The button opens the menu of the one image in the gallery.
                    this.Dialogs.Find(".image-menu button.e-dropdown-btn").Click();
                }

                // The item is clicked inside the retried assertion. If a redraw closes the menu
                // first, the next try opens it again.
                this.Dialogs.Find($".image-menu li#{itemId}").Click();
            }, Wait);
    }
}
