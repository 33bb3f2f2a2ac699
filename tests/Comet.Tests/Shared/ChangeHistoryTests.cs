/*
 * Each test signs in and changes a record through the page or dialog a user would use. It waits
 * until the server's stored record shows the change, then opens that record's audit log. The log
 * must show the change's description and the signed-in user's name. Dialogs render in a shared
 * host, so opening and closing them is checked through its markup. The last test edits a
 * risk-matrix score after a case exists and checks that the case offers Update RAM with the new
 * score. The helpers at the end set up the matrix, report a case and find dialog controls that
 * have no labels.
 */
using AngleSharp.Dom;
using AngleSharp.Html.Dom;
using Bunit;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Application.IncidentManagement.Admin.HoursWorked;
using Comet.Application.IncidentManagement.Admin.RiskMatrix;
using Comet.Application.IncidentManagement.Dashboard;
using Comet.Application.IncidentManagement.Workflow.Step1;
using Comet.DialogSystem;
using Comet.Model.AuditFunction;
using Comet.Model.AuditTemplate;
using Comet.Model.AuditTemplateSection;
using Comet.Model.AuditTemplateSectionQuestion;
using Comet.Model.AuditType;
using Comet.Model.Category;
using Comet.Model.Location;
using Comet.Model.RiskMatrix;
using Comet.Model.RiskMatrixLikelihood;
using Comet.Model.RiskMatrixScore;
using Comet.Model.RiskMatrixScoreLocation;
using Comet.Model.RiskMatrixSeverity;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Tests.IncidentManagement;
using Comet.Tests.Infrastructure;
using Microsoft.AspNetCore.Components.Web;
using Xunit;
using AssuredDashboard = Comet.Application.Assured.Dashboard.Dashboard;
using InvestigateDashboard = Comet.Application.Dashboard.Dashboard;
using InvestigationResources = Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation;
using SettingsPage = Comet.Application.Administration.Settings.Settings;

namespace Comet.Tests.Shared
{
    /// <summary>
    /// The change history that the server writes: each history view lists the change just made through its page, by the
    /// signed-in user, and a risk-matrix change after a case was made offers the case its RAM update.
    /// </summary>
    public class ChangeHistoryTests : IncidentManagementTestContext
    {
        public ChangeHistoryTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task HoursWorked_AuditLogListsTheHoursJustSaved()
        {
            await this.SignInAsync();
            // A change of another record, which the hours worked log doesn't list.
            await this.Service<IPdfSettingsUiService>().UpdateValues(new Dictionary<string, string> { ["LoginNotificationMessage"] = "Welcome" });
            // The location whose hours are set, picked by name from the page's list.
            await this.Service<ILocationRestService>().PostAsync(new LocationUpdateModel { Name = "East yard" });
            var page = this.RenderPage<HoursWorkedAdmin>();

            // Clicking inside WaitForAssertion retries until the location's list item has
            // rendered.
            page.WaitForAssertion(() => page.FindAll(".e-list-text").First(n => n.TextContent.Contains("East yard")).Click(), Wait);
            // Hours typed before the location's hours are loaded are dropped by the load; its total shows once loaded.
            page.WaitForAssertion(() => Assert.Contains(page.FindAll(".e-summarycell"), c => c.TextContent.Trim() == "0"), Wait);
            // Types into the hours input of the row whose text names Employee.
            page.WaitForAssertion(() => page.FindAll("tr.e-row").First(r => r.TextContent.Contains("Employee")).QuerySelector("input[placeholder='Input hours']").Change("1200"), Wait);
            ClickInPage(page, "Save");
            // The log is opened only after the hours are in the store, so the change is there to
            // be listed.
            await this.WaitForStoreAsync("hoursworked", h => h.Any(r => Text(r, "hours") == "1200"));
            ClickInPage(page, "Audit Log");

            // The entry quotes the new value and names the user, while the login message saved
            // above must stay out of this log.
            this.WaitForDialogText("Hours set to \"1200\"");
            this.WaitForDialogText("Admin User");
            Assert.DoesNotContain("Login Notification Message", this.Dialogs.Markup);
        }

        [Fact]
        public async Task SystemSettings_AuditLogListsTheSettingJustSaved()
        {
            await this.SignInAsync();
            // A login message saved before, so that the page shows once it has read the saved values (its box then ticked).
            await this.Service<IPdfSettingsUiService>().UpdateValues(new Dictionary<string, string> { ["LoginNotificationMessage"] = "Welcome" });
            var page = this.RenderPage<SettingsPage>();
            page.WaitForAssertion(() => Assert.True(Box(page, "Login Notification").IsChecked), Wait);

            // Ticking the case approval box and saving must store CaseApproval as True in the
            // single settings record.
            Box(page, "Enable Case Approval Workflow").Change(true);
            ClickInPage(page, "Save");
            await this.WaitForStoreAsync("systemsetting", s => Text(s.Single(), "CaseApproval") == "True");
            ClickInPage(page, "View Audit Log");

            // The log shows an Updated entry naming the setting as Case Approval, with its new
            // value.
            this.WaitForDialogText("Updated");
            this.WaitForDialogText("Case Approval set to \"True\"");
            this.WaitForDialogText("Admin User");
        }

        [Fact]
        public async Task Investigation_AuditLogListsTheFieldJustSaved()
        {
            await this.SignInAsync();
            // Made through its dialog, so the later edit has a stored earlier name to report.
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Crane toppled");
            var modals = this.Service<ICometModalUiService>();
            this.RenderPage<InvestigateDashboard>();

            // The show call runs on the host's dispatcher and is not awaited, so the test can act
            // while the dialog stays open.
            await this.Dialogs.InvokeAsync(() => { _ = modals.ShowEditInvestigationModal(investigationId); });
            this.Dialogs.WaitForAssertion(() => Assert.Contains(this.Dialogs.FindAll("input"), i => i.GetAttribute("value") == "Crane toppled"), Wait);
            // The name input is found by its label's resource text, not by position.
            this.DialogField(InvestigationResources.InvestigationNameReq).QuerySelector("input").Change("Crane toppled on the pier");
            this.ClickInDialog("Save");
            await this.WaitForStoreAsync("investigation", i => i.Any(r => Text(r, "name") == "Crane toppled on the pier"));
            // The edit dialog must be gone before the log opens, so dialog text is searched in the
            // log alone.
            this.WaitForDialogsClosed();
            await this.Dialogs.InvokeAsync(() => { _ = modals.ShowAuditLogModal(investigationId); });

            // The entry names the field and quotes its old and new values.
            this.WaitForDialogText("Name changed from \"Crane toppled\" to \"Crane toppled on the pier\"");
            this.WaitForDialogText("Admin User");
        }

        [Fact]
        public async Task Audit_AuditLogListsTheFieldJustSaved()
        {
            await this.SignInAsync();
            // Creates everything the audit dialog's drop-downs choose from: a location, a template
            // with one section and one question, an audit type and a function.
            await this.Service<ILocationRestService>().PostAsync(new LocationUpdateModel { Name = "Quay" });
            var template = await this.Service<IAuditTemplateRestService>().PostAsync(new AuditTemplateModel { Name = "Quay template" });
            var section = await this.Service<IAuditTemplateSectionRestService>().PostAsync(new AuditTemplateSectionModel { AuditTemplateId = template.AuditTemplateId, Name = "Berths", Order = 1 });
            await this.Service<IAuditTemplateSectionQuestionRestService>().PostAsync(new AuditTemplateSectionQuestionModel { AuditTemplateSectionId = section.AuditTemplateSectionId, Name = "Fenders", Question = "Are the fenders sound?", Order = 1 });
            await this.Service<IAuditTypeRestService>().PostAsync(new AuditTypeModel { Name = "Internal" });
            await this.Service<IAuditFunctionRestService>().PostAsync(new AuditFunctionUpdateModel { Name = "Operations" });
            var page = this.RenderPage<AssuredDashboard>();

            ClickInPage(page, "Create Audit");
            // The second of the dialog's inputs takes the audit title.
            this.DialogInputs(2)[1].Change("Quay audit");
            // Drop-downs are picked by position; null takes the first item of the fifth and sixth,
            // whose items this test does not create.
            foreach (var (dropDown, item) in new[] { (0, "Quay"), (1, "Quay template"), (2, "Internal"), (3, "Operations"), (4, null), (5, null) })
            {
                this.PickInAuditDialog(dropDown, item);
            }

            // Opens the team multi-select, picks its first item once listed, then moves focus out
            // before Save.
            this.Dialogs.Find("#TeamSelect div.e-input").Click();
            this.Dialogs.WaitForAssertion(() => this.Dialogs.Find("#TeamSelect li.e-list-item").Click(), Wait);
            this.Dialogs.Find("#TeamSelect").FocusOut();
            this.ClickInDialog("Save");
            await this.WaitForStoreAsync("audit", a => a.Any(r => Text(r, "title") == "Quay audit"));
            // The new audit's id is read from the stored record with that title.
            var auditId = Guid.Parse(Text(this.Records("audit").Single(r => Text(r, "title") == "Quay audit"), "auditId"));
            this.WaitForDialogsClosed();

            var modals = this.Service<IAssuredModalUiService>();
            // Reopens the audit through the modal service and renames it there; that rename is
            // what the log must show.
            await this.Dialogs.InvokeAsync(() => { _ = modals.ShowAuditModal(auditId); });
            this.Dialogs.WaitForAssertion(() => this.Dialogs.FindAll(".e-dialog input.e-input").First(i => i.GetAttribute("value") == "Quay audit").Change("North quay audit"), Wait);
            this.ClickInDialog("Save");
            await this.WaitForStoreAsync("audit", a => a.Any(r => Text(r, "title") == "North quay audit"));
            this.WaitForDialogsClosed();
            await this.Dialogs.InvokeAsync(() => { _ = modals.ShowAuditLogModal(auditId); });

            this.WaitForDialogText("Title changed from \"Quay audit\" to \"North quay audit\"");
            this.WaitForDialogText("Admin User");
        }

        [Fact]
        public async Task Case_AuditLogListsTheFieldJustSaved()
        {
            await this.SignInAsync();
            await this.SetUpRiskMatrixAsync();
            var caseId = await this.CreateCaseAsync("Spill in the yard");
            var page = this.RenderCase<CaseDetails>(caseId);

            // The description textarea is found by its current value, which the log must then
            // report as the old value.
            page.WaitForAssertion(() => page.FindAll("textarea").First(t => t.GetAttribute("value") == "Description of event").Change("Oil leaked from a drum"), Wait);
            ClickInPage(page, "Save");
            await this.WaitForStoreAsync("case", c => Text(c.Single(r => Text(r, "caseId") == caseId.ToString()), "description") == "Oil leaked from a drum");
            // The Case Audit Log item sits in the page's drop-down button menu.
            page.WaitForAssertion(() => page.Find(".e-dropdown-btn").Click(), Wait);
            page.WaitForAssertion(() => page.FindAll("li.e-item").First(li => li.TextContent.Trim() == "Case Audit Log").Click(), Wait);

            this.WaitForDialogText("Description changed from \"Description of event\" to \"Oil leaked from a drum\"");
            this.WaitForDialogText("Admin User");
        }

        [Fact]
        public async Task Case_OffersTheRamUpdateOnceAScoreOfTheMatrixIsEdited_AndItsDialogShowsTheMatrixItWillApply()
        {
            await this.SignInAsync();
            var scoreId = await this.SetUpRiskMatrixAsync();
            var caseId = await this.CreateCaseAsync("Forklift near miss");
            var admin = this.RenderPage<RiskMatrixAdmin>();

            // The score's context-menu toggle is titled with its id prefixed by #.
            admin.WaitForAssertion(() => admin.Find($"button.e-contextmenu-toggle[title='#{scoreId}']").Click(), Wait);
            admin.WaitForAssertion(() => admin.FindAll("li.e-menu-item").First(li => li.TextContent.Trim() == "Edit").Click(), Wait);
            this.Dialogs.WaitForAssertion(() => this.Dialogs.FindAll(".e-dialog input.e-input").First(i => i.GetAttribute("value") == "High").Change("Very high"), Wait);
            this.ClickInDialog("Save");
            // Waits for the rename to be stored before the case page is rendered.
            await this.WaitForStoreAsync("riskmatrixscore", s => Text(s.Single(r => Text(r, "riskMatrixScoreId") == scoreId.ToString()), "name") == "Very high");
            var page = this.RenderCase<CaseDetails>(caseId);

            // Update RAM must be enabled now that a score of the matrix changed after the case was
            // made.
            page.WaitForAssertion(() => Assert.False(page.FindAll("button").Single(b => b.TextContent.Trim() == "Update RAM").HasAttribute("disabled")), Wait);
            ClickInPage(page, "Update RAM");

            // The dialog draws the matrix as it now stands: its cell's tooltip gives the edited score.
            this.Dialogs.WaitForAssertion(() => this.Dialogs.FindAll(".update-modal span.e-tooltip").First(t => t.QuerySelector(".cell-score") != null).TriggerEvent("onmouseenter", new MouseEventArgs()), Wait);
            this.Dialogs.WaitForAssertion(() => Assert.Contains("Score: Very high", this.Dialogs.Find(".update-modal .e-tip-content").TextContent), Wait);
        }

        /// <summary>
        /// A complete risk matrix as an administrator sets it up: every likelihood meets every severity at a new score, which is answered.
        /// </summary>
        private async Task<Guid> SetUpRiskMatrixAsync()
        {
            // Only the likelihoods are counted; when there are none, one likelihood and one
            // severity are made together. A new score is made on every call.
            if ((await this.Service<IRiskMatrixLikelihoodRestService>().GetAll()).Count == 0)
            {
                await this.Service<IRiskMatrixLikelihoodRestService>().CreateRiskMatrixLikelihoodAsync(new RiskMatrixLikelihoodUpdateModel { Name = "Likely" });
                await this.Service<IRiskMatrixSeverityRestService>().CreateRiskMatrixSeverityAsync(new RiskMatrixSeverityUpdateModel { Name = "Major" });
            }

            var score = await this.Service<IRiskMatrixScoreRestService>().PostAsync(new RiskMatrixScoreUpdateModel { Name = "High", Colour = "#ff0000", MinimumRequiredAction = "CloseCase" });
            // The single matrix is given a location for every likelihood–severity pair, all
            // pointing at the new score; one likelihood and one severity give one cell.
            var matrix = await this.Service<IRiskMatrixRestService>().Get();
            var severities = await this.Service<IRiskMatrixSeverityRestService>().GetAll();
            await this.Service<IRiskMatrixRestService>().Update(matrix.RiskMatrixId, new RiskMatrixUpdateModel
            {
                RiskMatrixId = matrix.RiskMatrixId,
                RiskMatrixScoreLocations = (from likelihood in await this.Service<IRiskMatrixLikelihoodRestService>().GetAll()
                                            from severity in severities
                                            select new RiskMatrixScoreLocationUpdateModel
                                            {
                                                RiskMatrixLikelihoodId = likelihood.RiskMatrixLikelihoodId, RiskMatrixSeverityId = severity.RiskMatrixSeverityId, RiskMatrixScoreId = score.RiskMatrixScoreId,
                                            }).ToList(),
            });
            // The score's id lets the RAM test find its row on the admin page.
            return score.RiskMatrixScoreId;
        }

        /// <summary>A case reported on the case dashboard's "Create Case" dialog, at a location and event category made for it.</summary>
        private async Task<Guid> CreateCaseAsync(string name)
        {
            // Each call posts another Harbour location and Spills category, and the case dialog is
            // then filled in with those names.
            await this.Service<ILocationRestService>().PostAsync(new LocationUpdateModel { Name = "Harbour" });
            await this.Service<ICategoryRestService>().PostAsync(new CategoryUpdateModel { Name = "Spills", IncidentTypes = new List<string> { "SAF" } });
            return await this.ReportCaseAsync(this.RenderPage<CaseDashboard>(), name, "Spills", "Harbour");
        }

        /// <summary>The dialog's form column that holds the field with the given label.</summary>
        private IElement DialogField(string label) =>
            this.Dialogs.FindAll("div.col-md-6").First(c => c.QuerySelector(".label-container label")?.TextContent.Trim() == label);

        /// <summary>Picks the item (or the first) of the audit dialog's drop-down at that place; they have no labels of their own.</summary>
        private void PickInAuditDialog(int dropDown, string item)
        {
            // The control is looked up afresh by index on each use rather than held.
            IElement Control() => this.Dialogs.FindAll(".e-dialog div.e-ddl.e-input-group")[dropDown];
            // Waits until the control no longer carries e-disabled before opening it.
            this.Dialogs.WaitForAssertion(() => Assert.DoesNotContain("e-disabled", Control().ClassName), Wait);
            Control().QuerySelector("div.e-input").Click();
            // A null item takes the first listed entry.
            this.Dialogs.WaitForAssertion(() => Control().QuerySelectorAll("li.e-list-item").First(li => item == null || li.TextContent.Trim() == item).Click(), Wait);
        }

        /// <summary>
        /// The checkbox input inside the wrapper whose trimmed text equals the label.
        /// </summary>
        private static IHtmlInputElement Box(IRenderedComponent<SettingsPage> page, string label) =>
            (IHtmlInputElement)page.FindAll("label.e-checkbox-wrapper").First(l => l.TextContent.Trim() == label).QuerySelector("input");
    }
}
