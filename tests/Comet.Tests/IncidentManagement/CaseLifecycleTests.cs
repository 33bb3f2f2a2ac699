using System.Globalization;
using System.Reactive.Linq;
using Bunit;
using Comet.Application.ActionTracker;
using Comet.Application.IncidentManagement.Dashboard;
using Comet.Application.IncidentManagement.Dashboard.CasesTable;
using Comet.Application.IncidentManagement.Workflow;
using Comet.Application.IncidentManagement.Workflow.Step1;
using Comet.Application.IncidentManagement.Workflow.Step2;
using Comet.Application.IncidentManagement.Workflow.Step3;
using Comet.Application.IncidentManagement.Workflow.Step4;
using Comet.Application.IncidentManagement.Workflow.Step5;
using Comet.Common.Permissions;
using Comet.DialogSystem;
using Comet.Common.Constants;
using Comet.Common.Enums;
using Comet.Model.Category;
using Comet.Model.Location;
using Comet.Model.Models.Paging;
using Comet.Model.Models.QuestionSet;
using Comet.Model.RiskMatrix;
using Comet.Model.RiskMatrixCategory;
using Comet.Model.RiskMatrixImpact;
using Comet.Model.RiskMatrixLikelihood;
using Comet.Model.RiskMatrixScore;
using Comet.Model.RiskMatrixScoreLocation;
using Comet.Model.RiskMatrixSeverity;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Tests.Infrastructure;
using Comet.UiServices.Interface;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using InvestigationResources = Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation;

namespace Comet.Tests.IncidentManagement
{
    /// <summary>
    /// A case as a user makes and works it, over a risk matrix the administrator set up in full: reported on the case
    /// dashboard's dialog, rated on its classification step, its closing remarks given and closed on its summary.
    /// </summary>
    public class CaseLifecycleTests : IncidentManagementTestContext
    {
        public CaseLifecycleTests(ApiServer api) : base(api)
        {
        }

        /// <summary>
        /// A case reported on the dashboard's dialog is numbered next after the case before it, listed with its number and counted
        /// in the chart by its status.
        /// </summary>
        [Fact]
        public async Task Dashboard_ListsANewCaseWithItsNumber()
        {
            await this.SignInAsync();
            await this.SetUpRiskMatrixAsync();
            var page = this.RenderPage<CaseDashboard>();

            var first = await this.ReportCaseAsync(page, "Slip on the stairs", "Slips and trips", "North site");
            var second = await this.ReportCaseAsync(page, "Trip over a cable", "Slips and trips", "North site");

            var number = int.Parse(Text(this.Api.Store.Get("case", first), "caseNumberString"));
            Assert.Equal((number + 1).ToString(), Text(this.Api.Store.Get("case", second), "caseNumberString"));
            // The dashboard that reported them reloads its table once the dialog has closed; a search made before that load is
            // answered would be overwritten by it, so the cases are searched for on the dashboard opened again.
            await this.DisposeComponentsAsync();
            page = this.RenderPage<CaseDashboard>();
            SearchCases(page, "cable", "Trip over a cable");
            page.WaitForAssertion(() => Assert.Equal(new[] { (number + 1).ToString(), "Trip over a cable" },
                page.FindAll("tr.e-row").Single(r => r.TextContent.Contains("Trip over a cable")).QuerySelectorAll("td").Take(2).Select(c => c.TextContent.Trim())), Wait);
            page.WaitForAssertion(() => Assert.Contains(CaseStatusEnum.GetDescription(CaseStatusEnum.Status.New), page.Find(".e-accumulationchart").TextContent), Wait);
        }

        /// <summary>
        /// A case reported on the dashboard's dialog is listed with its reporter, the signed-in user, and its location's name; a save
        /// of the case, as its pages send one, keeps its reporter.
        /// </summary>
        [Fact]
        public async Task Dashboard_ListsACaseWithItsReporterAndLocation()
        {
            await this.SignInAsync();
            await this.SetUpRiskMatrixAsync();
            var caseId = await this.ReportCaseAsync(this.RenderPage<CaseDashboard>(), "Scald from a kettle", "Slips and trips", "North site");
            await this.Service<ICaseStateUiService>().UpdateCaseAsync(await this.Service<ICaseRestService>().GetCaseById(caseId));
            await this.DisposeComponentsAsync();

            var page = this.RenderPage<CaseDashboard>();
            SearchCases(page, "kettle", "Scald from a kettle");

            page.WaitForAssertion(() => Assert.Superset(new HashSet<string> { "Admin User", "North site" },
                page.FindAll("tr.e-row").Single(r => r.TextContent.Contains("Scald from a kettle")).QuerySelectorAll("td").Select(c => c.TextContent.Trim()).ToHashSet()), Wait);
        }

        /// <summary>
        /// On the dashboard with an Environmental incident just reported and a Safety observation closed, a click on a point of
        /// each chart (event type, report type, status) lists only the cases of that point, and the chart's Clear Filters lists
        /// both again.
        /// </summary>
        [Fact]
        public async Task Dashboard_AChartPointClicked_ListsItsCases_UntilCleared()
        {
            await this.SignInAsync();
            await this.SetUpRiskMatrixAsync();
            await this.Service<ICategoryRestService>().PostAsync(new CategoryUpdateModel { Name = "Spills", IncidentTypes = new List<string> { "ENV" } });
            // Closed without approval.
            await this.Service<IPdfSettingsUiService>().UpdateValues(new Dictionary<string, string> { ["CaseApproval"] = "False" });
            var reporting = this.RenderPage<CaseDashboard>();
            await this.ReportCaseAsync(reporting, "Gantry spill", "Spills", "North site", "Incident", "Environmental");
            var slip = await this.ReportCaseAsync(reporting, "Gantry slip", "Slips and trips", "North site");
            ClickInPage(await this.RateAndRemarkAsync(slip, "Low", "Rare"), "Close Case");
            await this.WaitForStoreAsync("case", c => Text(c.Single(r => Text(r, "caseId") == slip.ToString()), "status") == ((int)CaseStatusEnum.Status.Closed).ToString());
            await this.DisposeComponentsAsync();

            var page = this.RenderPage<CaseDashboard>();
            // After the list's first load, the search keeps it to this test's cases.
            page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll("#CaseTableGrid tr.e-row")), Wait);
            await page.InvokeAsync(() => page.Find("#CaseTableGrid input[placeholder='Search']").Change("Gantry"));
            page.WaitForAssertion(() => Assert.Equal(new[] { "Gantry spill", "Gantry slip" }, Listed()), Wait);
            foreach (var (chart, point, listed) in new[] { ("Case Event Type", "Environmental", "Gantry spill"), ("Case Report Type", "Observation", "Gantry slip"), ("Case Status", "Uploaded", "Gantry spill") })
            {
                await page.InvokeAsync(() => page.FindAll("[role='tab']").First(t => t.TextContent.Trim() == chart).Click());
                // A chart draws its points' slices in the order of its legend.
                page.WaitForAssertion(() => Assert.Contains(point, page.FindAll(".e-accumulationchart-legend li").Select(li => li.TextContent.Trim())), Wait);
                await page.InvokeAsync(() => page.FindAll(".e-accumulationchart path")[page.FindAll(".e-accumulationchart-legend li").Select(li => li.TextContent.Trim()).ToList().IndexOf(point)].Click());
                page.WaitForAssertion(() => Assert.Equal(new[] { listed }, Listed()), Wait);

                await page.InvokeAsync(() => page.Find("button.filter-button").Click());
                page.WaitForAssertion(() => Assert.Equal(new[] { "Gantry spill", "Gantry slip" }, Listed()), Wait);
            }

            IEnumerable<string> Listed() => page.FindAll("#CaseTableGrid tr.e-row").Select(r => r.QuerySelectorAll("td")[1].TextContent.Trim());
        }

        /// <summary>
        /// A case reported as an Incident and marked legally privileged on the dashboard's dialog offers its Case Team, whose
        /// dialog adds the user chosen.
        /// </summary>
        [Fact]
        public async Task CaseTeam_OfAnIncidentReportedLegallyPrivileged_AddsTheChosenUser()
        {
            await this.SignInAsync();
            await this.SetUpRiskMatrixAsync();
            var caseId = await this.ReportCaseAsync(this.RenderPage<CaseDashboard>(), "Crane overload", "Slips and trips", "North site", "Incident", privileged: true);
            var page = this.RenderCase<CaseActions>(caseId);

            this.OpenCaseMenu(page, "Case Team");
            this.Dialogs.WaitForAssertion(() => this.Dialogs.Find(".e-ddl div.e-input").Click(), Wait);
            this.Dialogs.WaitForAssertion(() => this.Dialogs.FindAll("li.e-list-item").First(li => li.TextContent.Contains(AdminEmail)).Click(), Wait);
            this.ClickInDialog("Add");

            var adminId = Text(this.Records("user").Single(u => Text(u, "emailAddress") == AdminEmail), "userId");
            await this.WaitForStoreAsync("caseuser", u => u.Any(r => Text(r, "caseId") == caseId.ToString() && Text(r, "userId") == adminId));
        }

        /// <summary>
        /// The read-only Case Team (of a case the user may no longer edit) names the members added on its dialog.
        /// </summary>
        [Fact]
        public async Task CaseTeam_ReadOnly_NamesItsMembers()
        {
            await this.SignInAsync();
            await this.SetUpRiskMatrixAsync();
            var caseId = await this.ReportCaseAsync(this.RenderPage<CaseDashboard>(), "Hoist brake failure", "Slips and trips", "North site", "Incident", privileged: true);
            var adminId = Guid.Parse(Text(this.Records("user").Single(u => Text(u, "emailAddress") == AdminEmail), "userId"));
            await this.Service<ICaseUserUiService>().AddCaseTeamUserAsync(caseId, adminId);

            _ = this.Dialogs.InvokeAsync(() => this.Service<IIncidentManagementModalUiService>().ShowCaseTeamModal(caseId, true));

            this.Dialogs.WaitForAssertion(() => Assert.Contains("Admin User", this.Dialogs.Find("table").TextContent), Wait);
        }

        /// <summary>
        /// A case rated on its classification step (a category's likelihood, then the case's rating picked on the matrix) shows
        /// the score there and on its summary; with closing remarks typed there, a Low rating closes it (case approval off), a
        /// High one asks for a COMET Lite investigation.
        /// </summary>
        [Theory]
        [InlineData("Low", "Rare")]
        [InlineData("High", "Likely")]
        public async Task Summary_RatedCaseWithClosingRemarks_ClosesOrGoesForInvestigation(string score, string likelihood)
        {
            await this.SignInAsync();
            await this.SetUpRiskMatrixAsync();
            // Closed without approval.
            await this.Service<IPdfSettingsUiService>().UpdateValues(new Dictionary<string, string> { ["CaseApproval"] = "False" });
            var caseId = await this.ReportCaseAsync(this.RenderPage<CaseDashboard>(), "Fall from a ladder " + score, "Slips and trips", "North site");
            var summary = await this.RateAndRemarkAsync(caseId, score, likelihood);

            if (score == "Low")
            {
                ClickInPage(summary, "Close Case");
                await this.WaitForStoreAsync("case", c => Text(c.Single(r => Text(r, "caseId") == caseId.ToString()), "status") == ((int)CaseStatusEnum.Status.Closed).ToString());
                // What the server gave the case stays with it.
                Assert.Equal(score, Text(this.Api.Store.Get("case", caseId), "riskMatrixScoreLocation.riskMatrixScore.name"));
                Assert.NotNull(Text(this.Api.Store.Get("case", caseId), "caseNumberString"));
            }
            else
            {
                ClickInPage(summary, "Send for Investigation");
                this.WaitForDialogText("Select the Investigation type");
                // Only the COMET Lite investigation may be made: the full one needs the Investigate licence.
                Assert.True(this.Dialogs.FindAll("button").Single(b => b.TextContent.Contains("Full COMET Investigation")).HasAttribute("disabled"));
            }
        }

        /// <summary>
        /// A category's actual severity, potential risk and likelihood, each picked on the classification step in that order, are
        /// all read back with the score they meet.
        /// </summary>
        [Fact]
        public async Task Classification_KeepsEachChoiceOfACategory()
        {
            var (viewModel, firstAid, lostTime, likely) = await this.ClassifyReportedCaseAsync("Slip by the loading bay");

            await viewModel.UpdateActualSeverity(firstAid);
            await viewModel.UpdatePotentialRisk(lostTime);
            await viewModel.UpdateLikelihood(lostTime, likely);

            var read = viewModel.CategoryClassification;
            Assert.Equal((firstAid.RiskMatrixImpactId, lostTime.RiskMatrixImpactId, likely), (read.ActualSeverityRiskMatrixImpactId, read.PotentialRiskRiskMatrixImpactId, read.RiskMatrixLikelihoodId));
            Assert.Equal("High", viewModel.CaseSnapshot.RiskMatrixScores.Single(s => s.RiskMatrixScoreId == read.RiskMatrixScoreLocation.RiskMatrixScoreId).Name);
        }

        /// <summary>
        /// A category's potential risk, cleared by an actual severity picked above it, takes the likelihood and the rating chosen with
        /// it: the category is read back with its actual severity alone.
        /// </summary>
        [Fact]
        public async Task Classification_ClearedPotentialRiskTakesItsLikelihoodAndRating()
        {
            var (viewModel, firstAid, lostTime, likely) = await this.ClassifyReportedCaseAsync("Slip by the canteen");

            await viewModel.UpdatePotentialRisk(firstAid);
            await viewModel.UpdateLikelihood(firstAid, likely);
            await viewModel.UpdateActualSeverity(lostTime);

            var read = viewModel.CategoryClassification;
            Assert.Equal((lostTime.RiskMatrixImpactId, (Guid?)null, (Guid?)null), (read.ActualSeverityRiskMatrixImpactId, read.PotentialRiskRiskMatrixImpactId, read.RiskMatrixLikelihoodId));
            Assert.Null(read.RiskMatrixScoreLocation);
        }

        /// <summary>
        /// A case whose rating asks for an investigation, sent from its summary for a COMET Lite one made on the dialog it opens, is
        /// linked to it and led by its maker, shown as Lead though the lead's lookup answers after the dialog is drawn: the summary offers
        /// "View Investigation", which opens it, and the dashboard lists the case as sent for it.
        /// </summary>
        [Fact]
        public async Task Summary_CaseSentForCometLite_OffersItsInvestigation()
        {
            var leadLookup = new HeldRequests("/user/investigationmodal/");
            this.Services.AddScoped(_ => new HttpClient(leadLookup) { BaseAddress = this.Api.BaseAddress });
            await this.SignInAsync();
            await this.SetUpRiskMatrixAsync();
            var caseId = await this.ReportCaseAsync(this.RenderPage<CaseDashboard>(), "Dropped load", "Slips and trips", "North site");
            var summary = await this.RateAndRemarkAsync(caseId, "High", "Likely");

            ClickInPage(summary, "Send for Investigation");
            this.ClickInDialog("COMET Lite Investigation");
            await InFieldAsync(this.Dialogs, InvestigationResources.InvestigationNameReq, "input", input => input.Change("Dropped load investigation"));
            leadLookup.Release();
            WaitForLead(this.Dialogs);
            await ClickAsync(this.Dialogs, InvestigationResources.Create);
            ClickInPage(summary, "View Investigation");

            var investigationId = Text(this.Records("investigation").Single(i => Text(i, "name") == "Dropped load investigation"), "investigationId");
            summary.WaitForAssertion(() => Assert.Contains(this.JSInterop.Invocations, i => i.Identifier == "open" && (string)i.Arguments[0] == $"/discover-and-analyse/{investigationId}"), Wait);
            Assert.DoesNotContain(summary.FindAll("button"), b => b.TextContent.Trim() == "Send for Investigation");
            Assert.Contains(CaseStatusEnum.GetDescription(CaseStatusEnum.Status.Investigation), SearchCases(this.RenderPage<CaseDashboard>(), "Dropped load", "Dropped load").Single());
        }

        /// <summary>Two messages written in a case's chat are listed, each with its writer's name and the time it was written.</summary>
        [Fact]
        public async Task Chatbox_ListsEachMessageWithItsWriterAndTime()
        {
            await this.SignInAsync();
            await this.SetUpRiskMatrixAsync();
            var caseId = await this.ReportCaseAsync(this.RenderPage<CaseDashboard>(), "Blocked fire exit", "Slips and trips", "North site");
            var page = this.RenderCase<CaseActions>(caseId);
            this.OpenCaseMenu(page, "Chatbox");

            foreach (var (message, count) in new[] { ("Exit cleared", 1), ("Signs put up", 2) })
            {
                this.Dialogs.WaitForAssertion(() => this.Dialogs.Find("textarea[placeholder='Comment']").Change(message), Wait);
                this.ClickInDialog("Add");
                this.Dialogs.WaitForAssertion(() => Assert.Equal(count, this.Dialogs.FindAll("tr.e-row").Count), Wait);
            }

            foreach (var row in this.Dialogs.FindAll("tr.e-row").Select(r => r.QuerySelectorAll("td").Select(c => c.TextContent.Trim()).ToList()))
            {
                Assert.Equal("Admin User", row[1]);
                Assert.Equal(DateTime.Now, DateTime.ParseExact(row[2], FormatConstants.ExactDateTimeFormat, CultureInfo.InvariantCulture), TimeSpan.FromMinutes(1));
            }
        }

        /// <summary>
        /// A case deleted from its toolbar's menu leaves the dashboard's All Cases for its Deleted Cases; opened from there and
        /// restored the same way, it is back in All Cases.
        /// </summary>
        [Fact]
        public async Task Dashboard_DeletedCaseIsListedUnderDeletedCases_UntilRestored()
        {
            await this.SignInAsync();
            await this.SetUpRiskMatrixAsync();
            await this.ReportCaseAsync(this.RenderPage<CaseDashboard>(), "Scaffold kept", "Slips and trips", "North site");
            var caseId = await this.ReportCaseAsync(this.RenderPage<CaseDashboard>(), "Scaffold reported twice", "Slips and trips", "North site");

            this.OpenCaseMenu(this.RenderCase<CaseActions>(caseId), "Delete case");
            this.ClickInDialog("Yes");
            await this.WaitForStoreAsync("case", c => Text(c.Single(r => Text(r, "caseId") == caseId.ToString()), "isDeleted") == "true");
            var dashboard = this.RenderPage<CaseDashboard>();
            Assert.DoesNotContain(SearchCases(dashboard, "Scaffold", "Scaffold kept"), r => r.Contains("Scaffold reported twice"));
            dashboard.FindAll("[role=tab]").Single(t => t.TextContent.Trim() == "Deleted Cases").Click();
            dashboard.WaitForAssertion(() => Assert.Equal("true", dashboard.FindAll("[role=tab]").Single(t => t.TextContent.Trim() == "Deleted Cases").GetAttribute("aria-selected")), Wait);
            SearchCases(dashboard, "Scaffold", "Scaffold reported twice");

            // The dashboard opens a case in a tab of its own, which reads the case as it stands.
            await this.Service<ICaseStateUiService>().LoadCurrentCase(caseId);
            this.OpenCaseMenu(this.RenderCase<CaseActions>(caseId), "Restore Case");
            this.ClickInDialog("Yes");
            await this.WaitForStoreAsync("case", c => Text(c.Single(r => Text(r, "caseId") == caseId.ToString()), "isDeleted") == "false");
            SearchCases(this.RenderPage<CaseDashboard>(), "Scaffold", "Scaffold reported twice");
        }

        /// <summary>
        /// The question sets switched on for a new case's report and event types (a set naming none is for all), made on
        /// Administration, are asked on its first step, and no others; the answer saved there is read back when the step is opened again.
        /// </summary>
        [Fact]
        public async Task Details_AskTheCasesQuestionSets_AndKeepTheAnswer()
        {
            await this.SignInAsync();
            await this.SetUpRiskMatrixAsync();
            foreach (var (question, active, eventTypes) in new[] { ("What was on the stairs?", true, new List<string> { "SAF" }), ("Who saw it?", true, new List<string>()),
                ("What was spilt?", true, new List<string> { "ENV" }), ("Was it switched off?", false, new List<string> { "SAF" }) })
            {
                await this.Service<IQuestionSetUiSerivce>().UpsertQuestionSet(new QuestionSetModel
                {
                    Name = question, IsActive = active, QuestionSetReportTypes = new() { "OBS" }, QuestionSetIncidentTypes = eventTypes,
                    Questions = new() { new TextQuestionModel { Name = question, Description = "Guidance", Type = "TXT" } },
                });
            }

            var caseId = await this.ReportCaseAsync(this.RenderPage<CaseDashboard>(), "Slip on wet stairs", "Slips and trips", "North site");

            var details = this.RenderCase<CaseDetails>(caseId);
            details.WaitForAssertion(() => Assert.Equal(new[] { "What was on the stairs?", "Who saw it?" }, details.FindAll(".ad-question-container label").Select(l => l.TextContent.Trim())), Wait);
            details.WaitForAssertion(() => details.Find(".ad-question-container input").Change("Water"), Wait);
            ClickInPage(details, "Save");
            await this.WaitForStoreAsync("additionaldetails", d => d.Any(r => Text(r, "caseId") == caseId.ToString() && Text(r, "snapshotJson").Contains("Water")));
            await this.DisposeComponentsAsync();

            details = this.RenderCase<CaseDetails>(caseId);
            details.WaitForAssertion(() => Assert.Equal("Water", details.Find(".ad-question-container input").GetAttribute("value")), Wait);
        }

        /// <summary>
        /// With case approval on, a rated case with its closing remarks is sent for approval from its review-and-approval step
        /// to a user made on the Users page; that user, signed in, approves it ("Approve and close", the last approver), and
        /// the case reads closed.
        /// </summary>
        [Fact]
        public async Task ReviewAndApproval_ApprovedByTheUserAsked_ClosesTheCase()
        {
            await this.SignInAsync();
            await this.SetUpRiskMatrixAsync();
            await this.Service<IPdfSettingsUiService>().UpdateValues(new Dictionary<string, string> { ["CaseApproval"] = "True" });
            var approver = await this.CreateUserAsync("Ann", "Lee", "ann.lee@comet.local", (PermissionSet)(IncidentManagementPermissions.CaseApprove | IncidentManagementPermissions.IncidentManagementGlobalApproval));
            var caseId = await this.ReportCaseAsync(this.RenderPage<CaseDashboard>(), "Fall from a ladder", "Slips and trips", "North site");
            await this.RateAndRemarkAsync(caseId, "Low", "Rare");

            var page = this.RenderCase<CaseReviewAndApproval>(caseId);
            ClickInPage(page, "Request Approval");
            Pick(this.Dialogs, "Approvers*", "Ann Lee (ann.lee@comet.local)");
            this.Dialogs.Find("textarea[placeholder='Details*']").Change("Please approve the closure.");
            this.ClickInDialog("Send");
            await this.WaitForStoreAsync("casereview", reviews => reviews.Any(r => Text(r, "entityId") == caseId.ToString()));
            var reviewId = Guid.Parse(Text(this.Records("casereview").Single(r => Text(r, "entityId") == caseId.ToString()), "reviewId"));
            await this.DisposeComponentsAsync();

            await this.SignInAsAsync(approver);
            this.RenderPage<ModalDialogHost>();
            var detail = this.Render<CaseReviewAndApprovalDetail>(p => { p.Add(d => d.CaseId, caseId); p.Add(d => d.ReviewId, reviewId); });
            detail.WaitForAssertion(() => detail.Find("textarea:not([readonly])").Input("Closure is in order"), Wait);
            ClickInPage(detail, "Approve and close");

            await this.WaitForStoreAsync("casereview", reviews => reviews.Any(r => Text(r, "reviewId") == reviewId.ToString() && Text(r, "closed") == "true"));
            Assert.Equal(CaseStatusEnum.Status.Closed, (await this.Service<ICaseRestService>().GetCaseById(caseId)).Status);
        }

        /// <summary>A case archived from the dashboard leaves its table of open cases.</summary>
        [Fact]
        public async Task Dashboard_PagesTheCasesOfItsKind()
        {
            await this.SignInAsync();
            await this.SetUpRiskMatrixAsync();
            var page = this.RenderPage<CaseDashboard>();
            await this.ReportCaseAsync(page, "Open case", "Slips and trips", "North site");
            var archived = await this.ReportCaseAsync(page, "Archived case", "Slips and trips", "North site");
            var viewModel = this.Service<CasesTableViewModel>();
            viewModel.Init(false, false);

            await viewModel.ArchiveCase(archived);
            var cases = await viewModel.GetPagedCases(new PagedRequestModel { Skip = 0, Take = 100 });

            Assert.Contains(cases.Items, c => c.Name == "Open case");
            Assert.DoesNotContain(cases.Items, c => c.Name == "Archived case");
        }

        /// <summary>
        /// Searches the dashboard's open table of cases for the word; the texts of its rows once they are those found, the given case among them.
        /// </summary>
        private static List<string> SearchCases(IRenderedComponent<CaseDashboard> dashboard, string word, string shown)
        {
            // A search before the table's first load is answered would be overwritten by that answer.
            dashboard.WaitForAssertion(() => Assert.NotEmpty(Rows()), Wait);
            dashboard.Find("input[placeholder='Search']").Change(word);
            dashboard.WaitForAssertion(() => Assert.True(Rows().All(r => r.Contains(word)) && Rows().Any(r => r.Contains(shown))), Wait);
            return Rows();

            List<string> Rows() => dashboard.FindAll("#CaseTableGrid tr.e-row").Select(r => r.TextContent).ToList();
        }

        // Signed in, with the risk matrix set up, a case reported on the dashboard opened on its classification step: its view model,
        // the People category's two impacts and the Likely likelihood.
        private async Task<(CaseClassificationViewModel, RiskMatrixImpactModel, RiskMatrixImpactModel, Guid)> ClassifyReportedCaseAsync(string name)
        {
            await this.SignInAsync();
            await this.SetUpRiskMatrixAsync();
            var caseId = await this.ReportCaseAsync(this.RenderPage<CaseDashboard>(), name, "Slips and trips", "North site");
            var viewModel = this.Service<CaseClassificationViewModel>();
            await viewModel.InitAsync(caseId);
            return (viewModel, viewModel.FilteredImpacts.Single(i => i.Impact == "First aid"), viewModel.FilteredImpacts.Single(i => i.Impact == "Lost time injury"),
                viewModel.CaseSnapshot.RiskMatrixLikelihoods.Single(l => l.Name == "Likely").RiskMatrixLikelihoodId);
        }

        /// <summary>
        /// Rates the case on its classification step (its category's likelihood, then the case's rating picked on the matrix)
        /// and types its closing remarks on its summary, which shows the score; the summary.
        /// </summary>
        private async Task<IRenderedComponent<CaseLayout>> RateAndRemarkAsync(Guid caseId, string score, string likelihood)
        {
            var majorImpact = (await this.Service<IRiskMatrixImpactRestService>().GetAll()).Single(i => i.Impact == "Lost time injury").RiskMatrixImpactId;

            var classification = this.RenderCase<CaseClassification>(caseId);
            classification.WaitForAssertion(() => classification.Find($"input[name='potentialrisk'][value='{majorImpact}']"), Wait);
            await classification.Find($"input[name='potentialrisk'][value='{majorImpact}']").ChangeAsync(new ChangeEventArgs { Value = true });
            Pick(classification, "Select Likelihood", likelihood);
            // The category shows its rating once the page has it.
            classification.WaitForAssertion(() => Assert.Contains(classification.FindAll(".risk-rating-text"), t => t.TextContent.Trim() == score), Wait);
            classification.Find(".highest-risk-rating-container").Click();
            this.WaitForDialogText("Select Case Risk Rating");
            // The matrix's tiles show their score by its colour.
            this.Dialogs.FindAll(".e-dialog .cell").First(c => c.GetAttribute("style").Contains(score == "Low" ? "#00ff00" : "#ff0000")).ParentElement.Click();
            this.ClickInDialog("Save");
            await this.WaitForStoreAsync("case", c => Text(c.Single(r => Text(r, "caseId") == caseId.ToString()), "riskMatrixScoreLocation.riskMatrixScore.name") == score);
            classification.WaitForAssertion(() => Assert.Contains(score, classification.Find(".highest-risk-rating-container").TextContent), Wait);

            var summary = this.RenderCase<CaseReviewAndClose>(caseId);
            summary.WaitForAssertion(() => Assert.Contains(score, summary.Find(".risk-row").TextContent), Wait);
            summary.FindAll("textarea")[1].Input("Handrail fitted to the ladder");
            summary.WaitForAssertion(() => Assert.Equal("Changes saved", summary.FindAll(".autosave-status")[1].TextContent.Trim()), Wait);
            Assert.Equal("Handrail fitted to the ladder", Text(this.Api.Store.Get("case", caseId), "closingRemarks"));
            return summary;
        }

        /// <summary>
        /// An action added to a case through its toolbar's dialog is listed in /actiontracker (behind the ActionTracker flag, so
        /// rendered directly) with its name, case and status, and opens there.
        /// </summary>
        [Fact]
        public async Task CaseAction_IsListedInTheActionTracker_WithItsCase_AndOpens()
        {
            await this.SignInAsync();
            await this.SetUpRiskMatrixAsync();
            var caseId = await this.ReportCaseAsync(this.RenderPage<CaseDashboard>(), "Forklift near miss", "Slips and trips", "North site");
            var page = this.RenderCase<CaseActions>(caseId);
            ClickInPage(page, "Add Actions");
            this.DialogInput("Action*").Change("Mark the crossing");
            this.ClickInDialog("Save");
            this.WaitForDialogsClosed();

            var tracker = this.Render<ActionsDashboard>();

            tracker.WaitForAssertion(() => Assert.Contains("Mark the crossing", tracker.Find("table").TextContent), Wait);
            var row = tracker.FindAll("tr").First(r => r.TextContent.Contains("Mark the crossing"));
            Assert.Contains("Forklift near miss", row.TextContent);
            Assert.Contains("OPE", row.TextContent);
            _ = tracker.InvokeAsync(() => tracker.FindAll("button").First(b => b.TextContent.Trim() == "Mark the crossing").Click());
            this.Dialogs.WaitForAssertion(() => Assert.Contains(this.Dialogs.FindAll("input"), i => i.GetAttribute("value") == "Mark the crossing"), Wait);
        }

        /// <summary>
        /// A picture and a text file uploaded to a case through its attachments service: Images lists only the picture and Files only
        /// the text file, each naming who uploaded it; a link added on the attachments dialog of its toolbar reads the day it was added
        /// and its maker.
        /// </summary>
        [Fact]
        public async Task Attachments_ListImagesApartFromFiles_EachWithItsUploader()
        {
            await this.SignInAsync();
            await this.SetUpRiskMatrixAsync();
            var caseId = await this.ReportCaseAsync(this.RenderPage<CaseDashboard>(), "Wet floor by the door", "Slips and trips", "North site");
            var attachments = this.Service<ICaseAttachmentsUiService>();
            foreach (var (name, type, bytes) in new[] { ("floor.png", "image/png", Png), ("notes.txt", "text/plain", "Mop left out"u8.ToArray()) })
            {
                await attachments.UploadAttachmentAsync(caseId, FileForm(name, type, bytes));
            }

            await attachments.LoadAllImagesAsync(caseId);
            await attachments.LoadAllDocumentsAsync(caseId);
            Assert.Equal(new[] { ("floor.png", "Admin User") }, (await attachments.Images.FirstAsync()).Select(a => (a.Name, a.CreatedBy)));
            Assert.Equal(new[] { ("notes.txt", "Admin User") }, (await attachments.Documents.FirstAsync()).Select(a => (a.Name, a.CreatedBy)));

            ClickInPage(this.RenderCase<CaseActions>(caseId), "Attachments");
            this.DialogInput("Display name").Change("Cleaning rota");
            this.DialogInput("Paste link").Change("https://files.example/rota");
            await this.Dialogs.InvokeAsync(() => this.Dialogs.Find(".e-dialog form").Submit());
            this.Dialogs.WaitForAssertion(() => Assert.Contains(this.Dialogs.FindAll(".e-grid tr"), r => r.TextContent.Contains("Cleaning rota")
                && r.TextContent.Contains("Admin User") && r.TextContent.Contains(DateTime.UtcNow.ToString(FormatConstants.DateFormat))), Wait);
        }

        /// <summary>Holds the requests whose path starts with the given one until released.</summary>
        private sealed class HeldRequests(string path) : DelegatingHandler(new HttpClientHandler())
        {
            private readonly TaskCompletionSource released = new(TaskCreationOptions.RunContinuationsAsynchronously);

            public void Release() => this.released.SetResult();

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                if (request.RequestUri.AbsolutePath.StartsWith(path, StringComparison.OrdinalIgnoreCase))
                {
                    await this.released.Task;
                }

                return await base.SendAsync(request, cancellationToken);
            }
        }

        /// <summary>
        /// The risk matrix as the administrator sets it up through its admin pages' services (once for the class): the category
        /// People with a first aid and a lost time impact, two severities and likelihoods, a Low score that closes a case and a
        /// High one that needs a COMET Lite investigation, only where Likely meets Major; and the event category of the cases.
        /// </summary>
        private async Task SetUpRiskMatrixAsync()
        {
            var categories = this.Service<IRiskMatrixCategoryRestService>();
            if ((await categories.GetAll()).Any(c => c.Name == "People"))
            {
                return;
            }

            await categories.CreateRiskMatrixCategoryAsync(new RiskMatrixCategoryUpdateModel { Name = "People", Abbreviation = "PEO" });
            foreach (var name in new[] { "Minor", "Major" })
            {
                await this.Service<IRiskMatrixSeverityRestService>().CreateRiskMatrixSeverityAsync(new RiskMatrixSeverityUpdateModel { Name = name });
                await this.Service<IRiskMatrixLikelihoodRestService>().CreateRiskMatrixLikelihoodAsync(new RiskMatrixLikelihoodUpdateModel { Name = name == "Minor" ? "Rare" : "Likely" });
            }

            var categoryId = (await categories.GetAll()).Single(c => c.Name == "People").RiskMatrixCategoryId;
            var severities = (await this.Service<IRiskMatrixSeverityRestService>().GetAll()).ToDictionary(s => s.Name, s => s.RiskMatrixSeverityId);
            var likelihoods = (await this.Service<IRiskMatrixLikelihoodRestService>().GetAll()).ToDictionary(l => l.Name, l => l.RiskMatrixLikelihoodId);
            foreach (var (severity, impact) in new[] { ("Minor", "First aid"), ("Major", "Lost time injury") })
            {
                await this.Service<IRiskMatrixImpactRestService>().CreateRiskMatrixImpactAsync(new RiskMatrixImpactUpdateModel { RiskMatrixCategoryId = categoryId, RiskMatrixSeverityId = severities[severity], Impact = impact });
            }

            var low = await this.Service<IRiskMatrixScoreRestService>().PostAsync(new RiskMatrixScoreUpdateModel { Name = "Low", Colour = "#00ff00", MinimumRequiredAction = "CloseCase" });
            var high = await this.Service<IRiskMatrixScoreRestService>().PostAsync(new RiskMatrixScoreUpdateModel { Name = "High", Colour = "#ff0000", MinimumRequiredAction = "CreateCometLite" });
            var matrix = this.Service<IRiskMatrixRestService>();
            var riskMatrixId = (await matrix.Get()).RiskMatrixId;
            await matrix.Update(riskMatrixId, new RiskMatrixUpdateModel
            {
                RiskMatrixId = riskMatrixId,
                RiskMatrixScoreLocations = likelihoods.Values.SelectMany(l => severities.Values.Select(s => new RiskMatrixScoreLocationUpdateModel
                {
                    RiskMatrixLikelihoodId = l, RiskMatrixSeverityId = s,
                    RiskMatrixScoreId = l == likelihoods["Likely"] && s == severities["Major"] ? high.RiskMatrixScoreId : low.RiskMatrixScoreId,
                })).ToList(),
            });
            await this.Service<ICategoryRestService>().PostAsync(new CategoryUpdateModel { Name = "Slips and trips", IncidentTypes = new List<string> { "SAF" } });
            await this.Service<ILocationRestService>().PostAsync(new LocationUpdateModel { Name = "North site" });
        }
    }
}
