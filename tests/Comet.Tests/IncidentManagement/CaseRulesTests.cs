/*
 * Tests the rules under the case workflow, with the risk matrix seeded for each test in the
 * constructor. Classification is driven through the rendered classification page and checked in
 * the stored classification record. The closing checklist and the reopen move are called on the
 * case state service directly. The details page is rendered over a stored additional-details
 * snapshot, and the patch it sends is read back from the stored case.
 */
using Bunit;
using Xunit;
using System.Text.Json;
using Comet.Application.IncidentManagement.Workflow.Step1;
using Comet.Application.IncidentManagement.Workflow.Step2;
using Comet.Common.Enums;
using Comet.Model.Models.Case;
using Comet.Model.QuestionSet;
using Comet.Model.Models.QuestionSet;
using Comet.Model.RiskMatrixScore;
using Comet.Model.RiskMatrixScoreLocation;
using Comet.Services.Interface;
using Comet.Tests.Infrastructure;
using Microsoft.AspNetCore.Components;

namespace Comet.Tests.IncidentManagement
{
    /// <summary>
    /// The rules the case workflow rests on: the RAM score a category gets from likelihood and impact,
    /// the moves of a case's status, and the JSON patch the details page sends.
    /// </summary>
    public class CaseRulesTests : IncidentManagementTestContext
    {
        public CaseRulesTests(ApiServer api) : base(api)
        {
            // xUnit builds a new instance for each test, so every test gets a freshly seeded risk
            // matrix snapshot.
            this.SeedRiskMatrixSnapshot();
        }

        [Theory]
        [InlineData(true, true)]
        [InlineData(false, false)]
        public async Task Likelihood_GivesTheScoreWhereItMeetsTheImpactsSeverity(bool likely, bool scored)
        {
            await this.SignInAsync();
            var caseId = this.SeedCase();
            var page = this.Render<CaseClassification>(p => p.Add(c => c.CaseId, caseId));

            // The potential risk radio for the major impact only appears once the page has loaded,
            // so it is awaited before being changed.
            page.WaitForAssertion(() => page.Find($"input[name='potentialrisk'][value='{MajorImpact}']"), Wait);
            // The pick saves the potential risk and reloads the classification before the likelihood is chosen.
            await page.Find($"input[name='potentialrisk'][value='{MajorImpact}']").ChangeAsync(new ChangeEventArgs { Value = true });
            // The likelihood picked decides the row's outcome: Likely for the scored row, Rare for
            // the unscored one.
            Pick(page, "Select Likelihood", likely ? "Likely" : "Rare");

            // The wait holds once the record has a likelihood id, which both rows set, so the
            // score is read only after the likelihood has been saved.
            await this.WaitForStoreAsync("casecategoryclassification", c => c.Any(r => Text(r, "caseId") == caseId.ToString() && Text(r, "riskMatrixLikelihoodId") != null));
            var classification = this.Records("casecategoryclassification").Single(c => Text(c, "caseId") == caseId.ToString());
            // The impact chosen first must survive the save of the likelihood.
            Assert.Equal(MajorImpact.ToString(), Text(classification, "potentialRiskRiskMatrixImpactId"));
            // Rare meets only the minor severity, so the major impact gets no score from it.
            Assert.Equal(scored ? HighScore.ToString() : null, Text(classification, "riskMatrixScoreLocation.riskMatrixScoreId"));
            // The page must show High for a score and No Score when none was found.
            page.WaitForAssertion(() => Assert.Contains(scored ? "High" : "No Score", page.Markup), Wait);
        }

        /// <summary>
        /// Each row gives one unmet requirement and its message, or null when all requirements are
        /// met. The failing rows are: no score at all, remarks of only spaces, a score needing an
        /// investigation with none linked, and a linked C60 investigation under a CreateCometFull
        /// score. A CloseCase score with remarks passes, and so does CreateCometLite with a LIT
        /// investigation.
        /// </summary>
        [Theory]
        [InlineData(null, null, "Closing remarks given", "You need to classify the Case before sending it for review.")]
        [InlineData("CloseCase", null, "   ", "Please provide closing remarks before closing the case.")]
        [InlineData("CreateCometLite", null, "Closing remarks given", "The risk classification of this case requires an investigation.")]
        [InlineData("CreateCometFull", "C60", "Closing remarks given", "The case's minimum required action has changed and the currently linked investigation is not satisfying the minimum required action. Please get in contact with the investigation's Team Lead.")]
        [InlineData("CloseCase", null, "Closing remarks given", null)]
        [InlineData("CreateCometLite", "LIT", "Closing remarks given", null)]
        public async Task Closing_NeedsARatingItsInvestigationAndRemarks(string minimumRequiredAction, string investigationFormat, string remarks, string missing)
        {
            // The case is built in memory and never stored; an investigation id is set only when
            // the row gives a format.
            var caseModel = new CaseModel
            {
                ClosingRemarks = remarks,
                InvestigationId = investigationFormat == null ? null : Guid.NewGuid(),
                InvestigationFormat = investigationFormat,
                RiskMatrixScoreLocation = minimumRequiredAction == null ? null : new RiskMatrixScoreLocationModel { RiskMatrixScore = new RiskMatrixScoreModel { MinimumRequiredAction = minimumRequiredAction } }
            };

            // isApproval false gives the review wording, as the first row's message ("before
            // sending it for review") shows.
            var checklist = await this.Service<ICaseStateUiService>().CheckRequirements(caseModel, isApproval: false, showModal: false);

            // The checklist must hold exactly the one full message, or nothing at all.
            Assert.Equal(missing == null ? Array.Empty<string>() : new[] { missing }, checklist);
        }

        [Theory]
        [InlineData(true, CaseStatusEnum.Status.ApprovedInProgress)]
        [InlineData(false, CaseStatusEnum.Status.ManagerReview)]
        public async Task Reopen_ReturnsTheCaseToWhereItsInvestigationLeftIt(bool investigationClosed, CaseStatusEnum.Status expected)
        {
            await this.SignInAsync();
            // The case starts Closed, the state that reopen is applied to.
            var caseId = this.SeedCase(c => c.Status = CaseStatusEnum.Status.Closed);
            var caseState = this.Service<ICaseStateUiService>();
            // The service is initialised with the case id before the current case is read from it.
            await caseState.InitAsync(caseId);
            var current = await caseState.GetCurrentCase();
            // The investigation is attached in memory to the loaded model, and its status picks
            // the row's expected result: CLS gives ApprovedInProgress and OPE gives ManagerReview.
            current.Investigation = new Comet.Model.Investigation.InvestigationModel { Status = investigationClosed ? "CLS" : "OPE", IsInvestigator = true };

            await caseState.ReopenCase(current);

            // The stored status is the enum's number written as text, so the expected value is
            // cast to int before the comparison.
            Assert.Equal(((int)expected).ToString(), Text(this.Api.Store.Get("case", caseId), "status"));
        }

        /// <summary>
        /// Typing Water into the single text question yields one replace of its Answer path; saving
        /// with nothing typed still stores a patch, an empty array.
        /// </summary>
        [Theory]
        [InlineData("Water", "[{\"op\":\"replace\",\"path\":\"/QuestionSets/0/Questions/0/Answer\",\"value\":\"Water\"}]")]
        [InlineData(null, "[]")]
        public async Task Details_SaveTheAdditionalDetailsAsAPatchOfTheStoredSnapshot(string answer, string expectedPatch)
        {
            await this.SignInAsync();
            var question = new TextQuestionModel { QuestionId = Guid.NewGuid(), Name = "What was on the stairs?", Type = "TXT" };
            var stored = new AdditionalDetailsSnapshotModel { QuestionSets = new List<QuestionSetModel> { new() { QuestionSetId = Guid.NewGuid(), Name = "Injury", Questions = new List<QuestionModel> { question } } } };
            var caseId = this.SeedCase();
            // The snapshot is stored as serialized JSON; its shape matches the path
            // /QuestionSets/0/Questions/0/Answer in the expected patch.
            this.Seed("additionaldetails", caseId, new AdditionalDetailsCaseSnapshotModel { CaseId = caseId, SnapshotJson = JsonSerializer.Serialize(stored) });
            var page = this.Render<CaseDetails>(p => p.Add(d => d.CaseId, caseId));

            page.WaitForAssertion(() => Assert.Contains("What was on the stairs?", page.Markup), Wait);
            if (answer != null)
            {
                page.Find("input[placeholder='Answer']").Change(answer);
            }

            ClickInPage(page, "Save");

            // Waiting for the key rather than a value also covers the row whose patch is empty.
            await this.WaitForStoreAsync("case", c => c.Single(r => Text(r, "caseId") == caseId.ToString()).ContainsKey("additionalDetailsPatch"));
            // The patch is compared as exact JSON text, so the order and spelling of its fields
            // matter.
            Assert.Equal(expectedPatch, this.Api.Store.Get("case", caseId)["additionalDetailsPatch"].ToJsonString());
        }
    }
}
