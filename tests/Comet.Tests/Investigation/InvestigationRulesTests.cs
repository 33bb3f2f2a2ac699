using Comet.Application.Investigation.Services.Interfaces;
using Comet.Application.Investigation.Summary;
using Comet.Application.ViewModels;
using Comet.Services.Interface;
using Comet.Tests.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Comet.Tests.Investigation
{
    /// <summary>
    /// The rules the investigation steps rest on: the order the stepper offers them in (approval
    /// only once a review asks for it) and who may edit an investigation.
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
            var investigation = await this.CreateAsync("investigation", new
            {
                name = "Gas release",
                format = "COM",
                sidType = "GRD",
                status = "OPE",
                isInvestigator = true,
                investigationReviews = underReview
                    ? new[] { new { review = new { deleted = false, isApproval = true, closed = false } } }
                    : Array.Empty<object>(),
            });
            var id = Guid.Parse(Text(investigation, "investigationId"));
            await this.Services.GetRequiredService<IPdfSettingsUiService>().LoadAdminSettings();
            var stepper = this.Services.GetRequiredService<InvestigationStepperViewModel>();
            stepper.Init();

            await this.Services.GetRequiredService<IInvestigationStateUiService>().InitAsync(id);

            var expected = new List<string> { "sid-grid", "comet-factors", "root-cause-analysis", "root-cause-review", "actions", "summary" };
            if (underReview)
            {
                expected.Add("review-and-approval");
            }

            Assert.Equal(expected.Select(step => $"{step}/{id}"), stepper.Links.Select(link => link.Route));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task Summary_IsEditableOnlyByAnInvestigator(bool isInvestigator)
        {
            await this.SignInAsync();
            var investigation = await this.CreateAsync("investigation", new
            {
                name = "Pressure test failure",
                format = "COM",
                sidType = "GRD",
                status = "OPE",
                isInvestigator,
            });
            var viewModel = this.Services.GetRequiredService<SummaryViewModel>();

            await viewModel.InitAsync(Guid.Parse(Text(investigation, "investigationId")));

            Assert.True(viewModel.IsInvestigationLoaded);
            Assert.Equal(isInvestigator, viewModel.IsEdit);
        }
    }
}
