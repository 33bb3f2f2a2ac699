/*
 * Each test gets the program's view models and UI services from the test's service provider and
 * checks what they derive. The stepper and summary tests sign in, create an investigation through
 * the inherited dialog helper, and then load it. The failure-stage and root-cause tests build
 * models in memory and need no sign-in. The stepper is set up before the investigation state is
 * loaded, and its links are read only after that load.
 */
using Comet.Application.Investigation.Actions;
using Comet.Application.Investigation.RootCauseReview;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Application.Investigation.Summary;
using Comet.Application.ViewModels;
using Comet.Common.Constants;
using Comet.Common.Permissions;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.InvestigationUser;
using Comet.Model.InvestigationRootCause;
using Comet.Model.RootMap;
using Comet.Services.Interface;
using Comet.Tests.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Comet.Tests.Investigation
{
    /// <summary>
    /// The rules the investigation steps rest on: the order the stepper offers them in (approval
    /// only once a review asks for it), who may edit an investigation, how a failure stage reads,
    /// and how root causes group on the actions page's cards and sort for review.
    /// </summary>
    public class InvestigationRulesTests : InvestigationPageTests
    {
        public InvestigationRulesTests(ApiServer api) : base(api)
        {
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task Stepper_OffersTheStepsInOrder_AndApprovalOnlyWhenAReviewAsksForIt(bool underReview)
        {
            await this.SignInAsync();
            var id = await this.CreateInvestigationThroughDialogAsync("Gas release");
            if (underReview)
            {
                // An approval review with no reviewers puts the investigation under review; only
                // the second case creates it.
                await this.CreateAsync("investigationreview", new { entityId = id, isApproval = true, details = "Approve the release findings", reviewUserIds = Array.Empty<Guid>() });
            }

            await this.Services.GetRequiredService<IPdfSettingsUiService>().LoadAdminSettings();
            var stepper = this.Services.GetRequiredService<InvestigationStepperViewModel>();
            stepper.Init();

            await this.Services.GetRequiredService<IInvestigationStateUiService>().InitAsync(id);

            // Six steps always come first, in this order. review-and-approval is added last only
            // in the review case, which makes seven.
            var expected = new List<string> { "sid-grid", "comet-factors", "root-cause-analysis", "root-cause-review", "actions", "summary" };
            if (underReview)
            {
                expected.Add("review-and-approval");
            }

            // Each route is the step name, a slash and the investigation id, so for id X the first
            // is sid-grid/X. Both the order and the count must match.
            Assert.Equal(expected.Select(step => $"{step}/{id}"), stepper.Links.Select(link => link.Route));
        }

        /// <summary>The signed-in user investigates an investigation they lead or whose team they are in.</summary>
        [Theory]
        [InlineData(false, false, true)]
        [InlineData(true, false, false)]
        [InlineData(true, true, true)]
        public async Task Summary_IsEditableOnlyByAnInvestigator(bool ledByAnother, bool inTheTeam, bool isInvestigator)
        {
            // Cases: the administrator leads and can edit; another user leads and the
            // administrator, outside the team, can't; another user leads but the administrator is
            // on the team and can edit.
            var admin = await this.SignInAsync();
            // When another user leads, that user is new, has an empty permission set and is passed
            // by full name, with a Guid in the email so it never clashes. Otherwise lead is null.
            var lead = ledByAnother ? (await this.CreateUserAsync("Ivy", "Lane", $"ivy.{Guid.NewGuid():N}@comet.local", new PermissionSet())).Fullname : null;
            var id = await this.CreateInvestigationThroughDialogAsync("Pressure test failure", lead: lead);
            if (inTheTeam)
            {
                // Replaces the member list with the administrator alone, who becomes an
                // investigator without being the lead.
                await this.Services.GetRequiredService<IInvestigationToolbarUiService>().OverwriteInvestigationMembersAsync(
                    new List<InvestigationUserModel> { new() { InvestigationId = id, UserId = admin.UserId } }, id);
            }

            var viewModel = this.Services.GetRequiredService<SummaryViewModel>();

            await viewModel.InitAsync(id);

            Assert.True(viewModel.IsInvestigationLoaded);
            Assert.Equal(isInvestigator, viewModel.IsEdit);
        }

        /// <summary>
        /// Known codes read as their texts, unknown codes as themselves, and nulls as N/A, in the
        /// form stage, " - ", sub-stage.
        /// </summary>
        [Theory]
        [InlineData("INFORMATION", "NOT", "INFORMATION - Perceive notice anything")]
        [InlineData("DECISION", "SIV", "DECISION - Situational deviation")]
        [InlineData("ACTION", "SLP", "ACTION - Slip")]
        [InlineData("XYZ", "ABC", "XYZ - ABC")]
        [InlineData(null, null, "N/A - N/A")]
        public void FailureIdentification_ReadsTheTextsOfItsStageAndSubStage(string stage, string subStage, string expected)
        {
            var factor = new InvestigationCometFactorModel { InvestigationId = Guid.NewGuid(), Number = 1, Description = "Wrong valve isolated", FailureStageIdentification = stage, FailureSubStageIdentification = subStage };

            Assert.Equal(expected, factor.FailureIdentificationDesc);
        }

        [Fact]
        public void RootCauses_GroupOnTheActionsCardOfTheirCategoryInCometOrder_AndSortSoForReview()
        {
            // Only each root map's code is set, and the assertions read RootCause back as that
            // code. The input order T1, C2, M3, OE1, C1 is mixed, so the expected orders come from
            // the code's own sorting.
            var rootCauses = new[] { "T1", "C2", "M3", "OE1", "C1" }.Select(code => new InvestigationRootCauseModel { RootMap = new RootMapModel { Code = code } }).ToList();
            var actions = this.Services.GetRequiredService<ActionsViewModel>();
            actions.OnNextCurrentCometFactor(new InvestigationCometFactorNavModel { InvestigationId = Guid.NewGuid(), Number = 1, Description = "Pump started", InvestigationRootCauses = rootCauses });

            // Each card reads as its value, a colon and its codes joined by spaces, so a card with
            // no causes ends in a space after the colon.
            var cards = RootCauseConstant.ValuesAndDescriptions.Select(card => $"{card.Value}: {string.Join(" ", actions.GetRootCausesByKey(card).Select(r => r.RootCause))}");

            // Cards follow the order of RootCauseConstant.ValuesAndDescriptions. Within a card C1
            // comes before C2, although C2 was given first, and Equipment gets nothing.
            Assert.Equal(new[] { "Communication: C1 C2", "Operating environment: OE1", "Management: M3", "Equipment: ", "Training: T1" }, cards);
            // The review sort gives the same order as the cards read from first to last.
            Assert.Equal(new[] { "C1", "C2", "OE1", "M3", "T1" },
                this.Services.GetRequiredService<RootCauseReviewViewModel>().SortCometFactorRootCauses(rootCauses).Select(r => r.RootCause));
        }
    }
}
