using Xunit;
using System.Text.Json;
using Comet.Application.IncidentManagement.Workflow.Step1;
using Comet.Application.IncidentManagement.Workflow.Step2;
using Comet.Common.Enums;
using Comet.Model.Models.Case;
using Comet.Model.QuestionSet;
using Comet.Model.Models.QuestionSet;
using Comet.Model.RiskMatrix;
using Comet.Model.RiskMatrixCategory;
using Comet.Model.RiskMatrixImpact;
using Comet.Model.RiskMatrixLikelihood;
using Comet.Model.RiskMatrixScore;
using Comet.Model.RiskMatrixScoreLocation;
using Comet.Model.RiskMatrixSeverity;
using Comet.Services.Interface;
using Comet.Tests.Infrastructure;

namespace Comet.Tests.IncidentManagement
{
    /// <summary>
    /// The rules the case workflow rests on: the RAM score a category gets from likelihood and impact,
    /// the moves of a case's status, and the JSON patch the details page sends.
    /// </summary>
    public class CaseRulesTests : IncidentManagementTestContext
    {
        // One snapshot for the class: the stand-in answers every case's snapshot with its first record.
        private static readonly Guid CategoryId = Guid.NewGuid();
        private static readonly Guid Minor = Guid.NewGuid();
        private static readonly Guid Major = Guid.NewGuid();
        private static readonly Guid Rare = Guid.NewGuid();
        private static readonly Guid Likely = Guid.NewGuid();
        private static readonly Guid LowScore = Guid.NewGuid();
        private static readonly Guid HighScore = Guid.NewGuid();
        private static readonly Guid MajorImpact = Guid.NewGuid();

        public CaseRulesTests(ApiServer api) : base(api)
        {
            var location = (Guid likelihood, Guid severity, Guid score) => new RiskMatrixScoreLocationModel
            {
                RiskMatrixLikelihoodId = likelihood, RiskMatrixSeverityId = severity, RiskMatrixScoreId = score
            };
            this.Seed("riskmatrix", Guid.Empty, new RiskMatrixCaseSnapshotModel
            {
                RiskMatrix = new RiskMatrixModel
                {
                    RiskMatrixId = Guid.NewGuid(),
                    // The matrix: likely meets major at the high score; rare meets minor at the low one.
                    RiskMatrixScoreLocations = new List<RiskMatrixScoreLocationModel> { location(Likely, Major, HighScore), location(Rare, Minor, LowScore) }
                },
                RiskMatrixCategories = new List<RiskMatrixCategoryModel> { new() { RiskMatrixCategoryId = CategoryId, Name = "People" } },
                RiskMatrixImpacts = new List<RiskMatrixImpactModel> { new() { RiskMatrixImpactId = MajorImpact, RiskMatrixCategoryId = CategoryId, RiskMatrixSeverityId = Major, Impact = "Lost time injury", Order = 1 } },
                RiskMatrixLikelihoods = new List<RiskMatrixLikelihoodModel> { new() { RiskMatrixLikelihoodId = Rare }, new() { RiskMatrixLikelihoodId = Likely } },
                RiskMatrixSeverities = new List<RiskMatrixSeverityModel> { new() { RiskMatrixSeverityId = Minor }, new() { RiskMatrixSeverityId = Major } },
                RiskMatrixScores = new List<RiskMatrixScoreModel> { new() { RiskMatrixScoreId = LowScore, Name = "Low" }, new() { RiskMatrixScoreId = HighScore, Name = "High" } },
            });
        }

        private Guid SeedCase(Action<CaseModel> change = null)
        {
            var caseModel = new CaseModel
            {
                CaseId = Guid.NewGuid(), Name = "Slip on stairs", CaseType = "OBS", IncidentType = "SAF", LocationId = Guid.NewGuid(),
                AffectedPartyIds = new List<Guid> { Guid.NewGuid() }, CategoryIds = new List<Guid> { CategoryId },
                EventDateTime = new DateTime(2024, 3, 5, 9, 0, 0), ActionTaken = "Area closed", WorkActivity = "Walking", Description = "Slipped",
                Status = CaseStatusEnum.Status.ManagerReview
            };
            change?.Invoke(caseModel);
            this.Seed("case", caseModel.CaseId, caseModel);
            return caseModel.CaseId;
        }

        [Theory]
        [InlineData(true, true)]
        [InlineData(false, false)]
        public async Task Likelihood_GivesTheScoreWhereItMeetsTheImpactsSeverity(bool likely, bool scored)
        {
            await this.SignInAsync();
            var caseId = this.SeedCase();
            var viewModel = this.Service<CaseClassificationViewModel>();
            await viewModel.InitAsync(caseId);

            var impact = viewModel.FilteredImpacts.Single();
            await viewModel.UpdateLikelihood(impact, likely ? Likely : Rare);

            var classification = this.Records("casecategoryclassification").Single(c => Text(c, "caseId") == caseId.ToString());
            Assert.Equal(MajorImpact.ToString(), Text(classification, "potentialRiskRiskMatrixImpactId"));
            // Rare meets only the minor severity, so the major impact gets no score from it.
            Assert.Equal(scored ? HighScore.ToString() : null, Text(classification, "riskMatrixScoreLocation.riskMatrixScoreId"));
        }

        [Theory]
        [InlineData(null, null, "Closing remarks given", "You need to classify the Case before sending it for review.")]
        [InlineData("CloseCase", null, "   ", "Please provide closing remarks before closing the case.")]
        [InlineData("CreateCometLite", null, "Closing remarks given", "The risk classification of this case requires an investigation.")]
        [InlineData("CreateCometFull", "C60", "Closing remarks given", "The case's minimum required action has changed and the currently linked investigation is not satisfying the minimum required action. Please get in contact with the investigation's Team Lead.")]
        [InlineData("CloseCase", null, "Closing remarks given", null)]
        [InlineData("CreateCometLite", "LIT", "Closing remarks given", null)]
        public async Task Closing_NeedsARatingItsInvestigationAndRemarks(string minimumRequiredAction, string investigationFormat, string remarks, string missing)
        {
            var caseModel = new CaseModel
            {
                ClosingRemarks = remarks,
                InvestigationId = investigationFormat == null ? null : Guid.NewGuid(),
                InvestigationFormat = investigationFormat,
                RiskMatrixScoreLocation = minimumRequiredAction == null ? null : new RiskMatrixScoreLocationModel { RiskMatrixScore = new RiskMatrixScoreModel { MinimumRequiredAction = minimumRequiredAction } }
            };

            var checklist = await this.Service<ICaseStateUiService>().CheckRequirements(caseModel, isApproval: false, showModal: false);

            Assert.Equal(missing == null ? Array.Empty<string>() : new[] { missing }, checklist);
        }

        [Fact]
        public async Task Close_MovesARatedCaseWithRemarksToClosed()
        {
            await this.SignInAsync();
            var caseId = this.SeedCase(c =>
            {
                c.ClosingRemarks = "No further action";
                c.RiskMatrixScoreLocation = new RiskMatrixScoreLocationModel { RiskMatrixScoreId = LowScore, RiskMatrixScore = new RiskMatrixScoreModel { MinimumRequiredAction = "CloseCase" } };
            });
            var caseState = this.Service<ICaseStateUiService>();
            await caseState.InitAsync(caseId);
            var current = await caseState.GetCurrentCase();
            current.RiskMatrixScoreLocation.RiskMatrixScore = new RiskMatrixScoreModel { MinimumRequiredAction = "CloseCase" };

            await caseState.CloseCase(current);

            Assert.Equal(((int)CaseStatusEnum.Status.Closed).ToString(), Text(this.Api.Store.Get("case", caseId), "status"));
        }

        [Theory]
        [InlineData(true, CaseStatusEnum.Status.ApprovedInProgress)]
        [InlineData(false, CaseStatusEnum.Status.ManagerReview)]
        public async Task Reopen_ReturnsTheCaseToWhereItsInvestigationLeftIt(bool investigationClosed, CaseStatusEnum.Status expected)
        {
            await this.SignInAsync();
            var caseId = this.SeedCase(c => c.Status = CaseStatusEnum.Status.Closed);
            var caseState = this.Service<ICaseStateUiService>();
            await caseState.InitAsync(caseId);
            var current = await caseState.GetCurrentCase();
            current.Investigation = new Comet.Model.Investigation.InvestigationModel { Status = investigationClosed ? "CLS" : "OPE", IsInvestigator = true };

            await caseState.ReopenCase(current);

            Assert.Equal(((int)expected).ToString(), Text(this.Api.Store.Get("case", caseId), "status"));
        }

        [Theory]
        [InlineData("Injury details", "[{\"op\":\"replace\",\"path\":\"/QuestionSets/0/Name\",\"value\":\"Injury details\"}]")]
        [InlineData("Injury", "[]")]
        public async Task Details_SendTheAdditionalDetailsAsAPatchOfTheStoredSnapshot(string questionSetName, string expectedPatch)
        {
            await this.SignInAsync();
            var stored = new AdditionalDetailsSnapshotModel { QuestionSets = new List<QuestionSetModel> { new() { QuestionSetId = Guid.NewGuid(), Name = "Injury" } } };
            var caseId = this.SeedCase();
            this.Seed("additionaldetails", caseId, new AdditionalDetailsCaseSnapshotModel { CaseId = caseId, SnapshotJson = JsonSerializer.Serialize(stored) });
            var viewModel = this.Service<CaseDetailsViewModel>();
            await viewModel.InitAsync(caseId);

            viewModel.SnapshotModel.QuestionSets[0].Name = questionSetName;
            await viewModel.SaveCaseAsync();

            var patch = this.Api.Store.Get("case", caseId)["additionalDetailsPatch"];
            Assert.Equal(expectedPatch, patch.ToJsonString());
        }
    }
}
