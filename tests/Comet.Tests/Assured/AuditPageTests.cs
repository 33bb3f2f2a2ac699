using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Text.Json.Nodes;
using AngleSharp.Dom;
using Bunit;
using Comet.Application.Assured.AuditFindings;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.AuditFunction;
using Comet.Model.AuditTemplate;
using Comet.Model.AuditTemplateSection;
using Comet.Model.AuditTemplateSectionQuestion;
using Comet.Model.AuditType;
using Comet.Model.Location;
using Comet.Model.ScoringSet;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Tests.Administration;
using Comet.Tests.Infrastructure;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using AssuredDashboard = Comet.Application.Assured.Dashboard.Dashboard;

namespace Comet.Tests.Assured
{
    /// <summary>
    /// An audit page rendered directly (behind the licence check) over one audit in progress, made as a user makes it: its
    /// template set up by the administrator (one section, one question, the finding scores), the audit made and started on the
    /// dashboard's Create Audit dialog, its question answered and a finding raised through their dialogs.
    /// </summary>
    public abstract class AuditPageTests : AdminPageTests
    {
        protected AuditPageTests(ApiServer api) : base(api)
        {
        }

        protected Guid AuditId { get; private set; }

        protected Guid QuestionId { get; private set; }

        protected Guid FindingId { get; private set; }

        /// <summary>Signs in and makes the audit: its question answered (and completed), its finding "Loose rail" raised.</summary>
        protected async Task SeedAuditAsync(string title, bool completed = false, bool approvalRequired = false, string[] findingScores = null)
        {
            await this.SignInAsync();
            await this.CreateTemplateAsync(title + " template", approvalRequired, findingScores ?? Array.Empty<string>(), ("Main deck", "Guard rails", "Are the guard rails fitted?"));
            this.AuditId = await this.CreateAuditAsync(title, title + " template");
            this.QuestionId = Id(this.QuestionsOf(this.AuditId).Single(), "auditSectionQuestionId");

            var page = this.RenderPage<AuditFindings>(p => p.Add(c => c.AuditId, this.AuditId));
            this.AnswerQuestion(page, this.QuestionId, "Rails of the main deck", "One rail is loose");
            await this.WaitForStoreAsync("auditsectionquestion", q => q.Any(r => Text(r, "evidence") == "One rail is loose" && Text(r, "auditSectionQuestionId") == this.QuestionId.ToString()));
            await this.AddFindingAsync(page, this.QuestionId, "Loose rail", "Rail by the gangway is loose");
            this.FindingId = Id(this.Api.Store.All("auditsectionquestionfinding").Single(f => Text(f, "auditSectionQuestionId") == this.QuestionId.ToString()), "auditSectionQuestionFindingId");
            if (completed)
            {
                await this.CompleteQuestionAsync(page, this.QuestionId);
            }

            await this.DisposeComponentsAsync();
        }

        /// <summary>
        /// A template as the administrator sets it up through the template admin's services: its sections with their questions in
        /// the order given, and a finding scoring set of the scores named (none without).
        /// </summary>
        protected async Task CreateTemplateAsync(string name, bool approvalRequired, string[] findingScores, params (string Section, string Name, string Question)[] questions)
        {
            Guid? scoringSetId = null;
            if (findingScores.Length > 0)
            {
                scoringSetId = (await this.Service<IScoringSetRestService>().PostAsync(new ScoringSetModel { Name = name + " scores" })).ScoringSetId;
                foreach (var (score, colour) in findingScores.Zip(new[] { "#ff0000", "#00ff00", "#0000ff" }))
                {
                    await this.Service<IScoreRestService>().PostAsync(new ScoreModel { ScoringSetId = scoringSetId.Value, Name = score, Colour = colour });
                }
            }

            var template = await this.Service<IAuditTemplateRestService>().PostAsync(new AuditTemplateModel { Name = name, InspectionType = "AUD", FindingScoringSetId = scoringSetId, ApprovalRequired = approvalRequired });
            foreach (var (section, order) in questions.GroupBy(q => q.Section).Select((s, i) => (s, i + 1)))
            {
                var sectionId = (await this.Service<IAuditTemplateSectionRestService>().PostAsync(new AuditTemplateSectionModel { AuditTemplateId = template.AuditTemplateId, Name = section.Key, Order = order })).AuditTemplateSectionId;
                foreach (var (question, number) in section.Select((q, i) => (q, i + 1)))
                {
                    await this.Service<IAuditTemplateSectionQuestionRestService>().PostAsync(new AuditTemplateSectionQuestionModel { AuditTemplateSectionId = sectionId, Name = question.Name, Question = question.Question, Order = number });
                }
            }
        }

        /// <summary>
        /// An audit made on the dashboard's Create Audit dialog from the template (at a location, of a type and function the
        /// administrator set up), planned to start some days from today for some days, recurring (to an end some days from today)
        /// when asked, with its reference number if one is given, and started from the dialog or saved; its id.
        /// </summary>
        protected async Task<Guid> CreateAuditAsync(string title, string templateName, int startDays = 0, int duration = 1, bool start = true, (string Every, int EndDays)? recurrence = null, string reference = null)
        {
            await this.Service<ILocationRestService>().PostAsync(new LocationUpdateModel { Name = title + " site" });
            await this.Service<IAuditTypeRestService>().PostAsync(new AuditTypeModel { Name = "Internal" });
            await this.Service<IAuditFunctionRestService>().PostAsync(new AuditFunctionUpdateModel { Name = "Operations" });
            var before = this.Api.Store.All("audit").Select(a => Text(a, "auditId")).ToList();
            var page = this.RenderPage<AssuredDashboard>();

            ClickInPage(page, "Create Audit");
            this.DialogInputs(2)[1].Change(title);
            if (reference is not null)
            {
                this.DialogInputs(2)[0].Change(reference);
            }

            foreach (var (dropDown, item) in new[] { (0, title + " site"), (1, templateName), (2, null), (3, null), (4, null), (5, null) })
            {
                this.PickInDialog(dropDown, item);
            }

            this.Dialogs.Find("#TeamSelect div.e-input").Click();
            this.Dialogs.WaitForAssertion(() => this.Dialogs.Find("#TeamSelect li.e-list-item").Click(), Wait);
            this.Dialogs.Find("#TeamSelect").FocusOut();
            this.Dialogs.Find(".e-dialog input[type=date]").Change(DateTime.Today.AddDays(startDays).ToString("yyyy-MM-dd"));
            this.Dialogs.Find(".e-dialog input[type=number]").Change(duration.ToString());
            if (recurrence is { } recurs)
            {
                this.PickInDialog(7, recurs.Every);
                this.Dialogs.WaitForAssertion(() => this.Dialogs.FindAll(".e-dialog input[type=date]")[1].Change(DateTime.Today.AddDays(recurs.EndDays).ToString("yyyy-MM-dd")), Wait);
            }

            if (start)
            {
                this.ClickInDialog("Start");
                this.WaitForDialogText("Are you sure you want to start the audit?");
                this.ClickInDialog("Yes");
            }
            else
            {
                this.ClickInDialog("Save");
            }

            this.WaitForDialogsClosed();
            await this.WaitForStoreAsync("audit", audits => audits.Any(a => !before.Contains(Text(a, "auditId")) && (a["startDate"] != null) == start));
            var auditId = Id(this.Api.Store.All("audit").Single(a => !before.Contains(Text(a, "auditId")) && a["parentId"] is null), "auditId");
            await this.DisposeComponentsAsync();
            return auditId;
        }

        /// <summary>Fills the question's sample and commentary in its dialog and saves them.</summary>
        protected void AnswerQuestion<TPage>(IRenderedComponent<TPage> page, Guid questionId, string sample, string evidence) where TPage : IComponent
        {
            this.OpenQuestion(page, questionId);
            this.Dialogs.WaitForAssertion(() => Assert.Equal(2, this.Dialogs.FindAll(".e-dialog textarea").Count), Wait);
            this.Dialogs.FindAll(".e-dialog textarea")[0].Change(sample);
            this.Dialogs.FindAll(".e-dialog textarea")[1].Change(evidence);
            this.ClickInDialog("Save");
            this.WaitForDialogsClosed();
        }

        /// <summary>Marks the question complete in its dialog.</summary>
        protected async Task CompleteQuestionAsync<TPage>(IRenderedComponent<TPage> page, Guid questionId) where TPage : IComponent
        {
            this.OpenQuestion(page, questionId);
            this.Dialogs.WaitForAssertion(() => this.Dialogs.FindAll("label.e-checkbox-wrapper").Single(l => l.TextContent.Contains("Complete")).QuerySelector("input").Change(true), Wait);
            this.ClickInDialog("Save");
            await this.WaitForStoreAsync("auditsectionquestion", q => q.Any(r => Text(r, "auditSectionQuestionId") == questionId.ToString() && Text(r, "completed") == "true"));
            this.WaitForDialogsClosed();
        }

        /// <summary>
        /// Raises a finding on the answered question through the finding dialog, scored when a score is named, of the type named when
        /// one is, saved again in the dialog with a revised description when one is given, and noted when asked ("Negatively" on the first
        /// entry of its COMET Notepad).
        /// </summary>
        protected async Task AddFindingAsync<TPage>(IRenderedComponent<TPage> page, Guid questionId, string name, string description, string score = null, string revised = null, string type = null, bool noted = false) where TPage : IComponent
        {
            page.WaitForAssertion(() => page.Find($"[class*='{questionId}']").Closest(".question-container").QuerySelector(".outlined:not(.disabled-add-button)").Click(), Wait);

            // The dialog shows its form before it has loaded the finding's actions, and only after those does it know
            // the finding is new (then it disables Attachments); a Save before that updates a finding that isn't
            // stored. The form is filled and saved on the renderer's dispatcher, so no render falls between.
            this.Dialogs.WaitForAssertion(() => Assert.True(this.Dialogs.FindAll("button").First(b => b.TextContent.Trim() == "Attachments").HasAttribute("disabled")), Wait);
            if (score != null)
            {
                this.PickInDialog(1, score);
            }

            if (type != null)
            {
                this.PickInDialog(0, type);
            }

            await this.Dialogs.InvokeAsync(() =>
            {
                this.Dialogs.Find(".e-dialog input.e-input").Change(name);
                this.Dialogs.Find(".e-dialog textarea").Change(description);
                this.Dialogs.FindAll("button").First(b => b.TextContent.Trim() == "Save").Click();
            });
            await this.WaitForStoreAsync("auditsectionquestionfinding", findings => findings.Any(f => Text(f, "name") == name && Text(f, "auditSectionQuestionId") == questionId.ToString()));
            // Once saved, the dialog stays open on the stored finding (its attachments and actions enabled) until closed.
            this.Dialogs.WaitForAssertion(() => Assert.False(this.Dialogs.FindAll("button").First(b => b.TextContent.Trim() == "Attachments").HasAttribute("disabled")), Wait);
            if (revised != null)
            {
                // The dialog has finished the save once it says so (closing before that would find the edit unsaved).
                var updated = this.Service<IToastUiService>().Toasts.FirstAsync(t => t.Content == "The Finding has been successfully updated").Timeout(Wait).ToTask();
                await this.Dialogs.InvokeAsync(() =>
                {
                    this.Dialogs.Find(".e-dialog textarea").Change(revised);
                    this.Dialogs.FindAll("button").First(b => b.TextContent.Trim() == "Save").Click();
                });
                await updated;
            }

            if (noted)
            {
                await this.Dialogs.InvokeAsync(() => this.Dialogs.FindAll("[role='tab']").First(t => t.TextContent.Contains("COMET Notepad")).Click());
                await ClickAsync(this.Dialogs, "Negatively");
                await this.WaitForStoreAsync("auditfindingnote", notes => notes.Any(n => Text(n, "code") == "C1"
                    && Text(this.Api.Store.Get("auditsectionquestionfinding", Id(n, "auditSectionQuestionFindingId")), "name") == name));
            }

            this.ClickInDialog("Close");
            this.WaitForDialogsClosed();
        }

        /// <summary>
        /// Raises a second finding, "Worn step", on the audit's question and makes an investigation from each of its two findings;
        /// their ids, that of "Loose rail" first.
        /// </summary>
        protected async Task<List<Guid>> InvestigationsOfTwoFindingsAsync()
        {
            var audit = this.RenderPage<AuditFindings>(p => p.Add(c => c.AuditId, this.AuditId));
            await this.AddFindingAsync(audit, this.QuestionId, "Worn step", "Step by the davit is worn");
            await this.DisposeComponentsAsync();
            var investigationIds = new List<Guid>();
            foreach (var finding in new[] { "Loose rail", "Worn step" })
            {
                var findingId = Id(this.Api.Store.All("auditsectionquestionfinding").Single(f => Text(f, "name") == finding && Text(f, "auditSectionQuestionId") == this.QuestionId.ToString()), "auditSectionQuestionFindingId");
                investigationIds.Add((await this.Service<IInvestigationRestService>().FromFindingPostAsync(this.AuditId, new List<Guid> { findingId })).InvestigationId);
            }

            return investigationIds;
        }

        /// <summary>The questions of the audit's sections, as the stand-in holds them.</summary>
        protected List<JsonObject> QuestionsOf(Guid auditId)
        {
            var sections = this.Api.Store.All("auditsection").Where(s => Text(s, "auditId") == auditId.ToString()).Select(s => Text(s, "auditSectionId")).ToList();
            return this.Api.Store.All("auditsectionquestion").Where(q => sections.Contains(Text(q, "auditSectionId"))).ToList();
        }

        /// <summary>Picks the item (or the first) of the dialog's drop-down at that place; the audit dialog's have no placeholders.</summary>
        protected void PickInDialog(int dropDown, string item)
        {
            IElement Control() => this.Dialogs.FindAll(".e-dialog div.e-ddl.e-input-group")[dropDown];
            this.Dialogs.WaitForAssertion(() => Assert.DoesNotContain("e-disabled", Control().ClassName), Wait);
            Control().QuerySelector("div.e-input").Click();
            this.Dialogs.WaitForAssertion(() => Control().QuerySelectorAll("li.e-list-item").First(li => item == null || li.TextContent.Trim() == item).Click(), Wait);
        }

        /// <summary>Waits until the stand-in's store holds what the condition asks of a resource the client cannot list.</summary>
        protected async Task WaitForStoreAsync(string resource, Func<List<JsonObject>, bool> condition)
        {
            var until = DateTime.UtcNow + Wait;
            while (!condition(this.Api.Store.All(resource)))
            {
                Assert.True(DateTime.UtcNow < until, $"The API stand-in's {resource} never met the condition.");
                await Task.Delay(50);
            }
        }

        protected T Service<T>() => this.Services.GetRequiredService<T>();

        protected static Guid Id(JsonObject record, string property) => Guid.Parse(Text(record, property));

        private void OpenQuestion<TPage>(IRenderedComponent<TPage> page, Guid questionId) where TPage : IComponent =>
            page.WaitForAssertion(() => page.Find($"[class*='{questionId}'] .e-card").Click(), Wait);
    }
}
