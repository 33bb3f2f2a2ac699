using Bunit;
using Comet.Application.Assured.DashboardAuditsTable;
using Comet.Application.Assured.ReviewAndSelect;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Common.Enums;
using Comet.Model.Audit;
using Comet.Tests.Administration;
using Comet.Tests.Infrastructure;
using Microsoft.Extensions.DependencyInjection;

namespace Comet.Tests.Assured
{
    /// <summary>
    /// The rules the audit pages rest on: how closing and reopening move an audit's status in the
    /// API, how the dashboard shows an audit past its dates, who may edit an audit, and the
    /// filtering of findings by their score.
    /// </summary>
    public class AuditRulesTests : AuditPageTests
    {
        public AuditRulesTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Close_ThenReopen_MoveTheStatusInTheApi()
        {
            var created = await this.CreateAsync("audit", new { title = "Quay audit", status = (int)AuditStatusEnum.Status.InProgress });
            var id = Guid.Parse(Text(created, "auditId"));
            var summary = this.Services.GetRequiredService<IAuditSummaryUiService>();
            var audit = new AuditModel { AuditId = id, Title = "Quay audit", Status = AuditStatusEnum.Status.InProgress };

            await summary.UpdateAndCloseAudit(audit);
            await this.WaitForApiAsync("audit", audits => audits.Any(a => Text(a, "auditId") == id.ToString() && Text(a, "status") == ((int)AuditStatusEnum.Status.Closed).ToString() && a["endDate"] != null));

            await summary.ReOpenAudit(audit);
            await this.WaitForApiAsync("audit", audits => audits.Any(a => Text(a, "auditId") == id.ToString() && Text(a, "status") == ((int)AuditStatusEnum.Status.InProgress).ToString() && a["endDate"] == null));
        }

        [Theory]
        [InlineData("Late audit", -4, -1, false, AuditStatusEnum.Status.Open, AuditStatusEnum.Status.Overdue)]
        [InlineData("Unmade audit", -1, 3, false, AuditStatusEnum.Status.Open, AuditStatusEnum.Status.UnMade)]
        [InlineData("Running audit", -1, 3, true, AuditStatusEnum.Status.InProgress, AuditStatusEnum.Status.InProgress)]
        [InlineData("Closed late audit", -4, -1, true, AuditStatusEnum.Status.Closed, AuditStatusEnum.Status.Closed)]
        public async Task TheDashboard_ShowsAnOpenAuditPastItsDates_AsOverdueOrUnmade(string title, int startDays, int endDays, bool started, AuditStatusEnum.Status status, AuditStatusEnum.Status shown)
        {
            await this.SignInAsync();
            await this.CreateAsync("audit", new { title, status = (int)status, plannedStartDate = DateTime.Today.AddDays(startDays), plannedEndDate = DateTime.Today.AddDays(endDays), startDate = started ? DateTime.Today : (DateTime?)null });
            var audits = this.Services.GetRequiredService<IAuditUiService>();
            List<AuditModel> listed = null;
            using var subscription = audits.AuditsForDashboard.Subscribe(a => listed = a);

            await audits.LoadAuditsForDashboardAsync();

            Assert.Equal(shown, listed.Single(a => a.Title == title).DisplayStatus);
        }

        [Theory]
        [InlineData(true, AuditStatusEnum.Status.Complete, false)]
        [InlineData(false, AuditStatusEnum.Status.Requested, false)]
        [InlineData(false, AuditStatusEnum.Status.InProgress, true)]
        public async Task OnlyAnAdministrator_MayEditAnAuditOnceItHasMovedOn(bool signedIn, AuditStatusEnum.Status status, bool locked)
        {
            if (signedIn)
            {
                await this.SignInAsync();
            }

            var table = this.Services.GetRequiredService<DashboardAuditsTableViewModel>();

            Assert.Equal(locked, table.DisableEditingAudit(new AuditModel { Status = status }));
        }

        [Fact]
        public async Task AScoreFilter_OnReview_KeepsOnlyTheFindingsOfThatScore()
        {
            var red = Guid.NewGuid();
            await this.SeedAuditAsync("Scored audit", completed: true, findingScores: new object[]
            {
                new { scoreId = red, name = "Major", colour = "#f00" }, new { scoreId = Guid.NewGuid(), name = "Minor", colour = "#0f0" },
            });
            await this.CreateAsync("auditsectionquestionfinding", new { auditSectionQuestionId = this.QuestionId, name = "Broken hatch", description = "Hatch cannot be closed", scoreId = red });
            var page = this.RenderPage<Review>(p => p.Add(c => c.AuditId, this.AuditId));
            page.WaitForAssertion(() => Assert.Contains("Loose rail", page.Markup), Wait);

            ClickInPage(page, "Major");

            page.WaitForAssertion(() => Assert.DoesNotContain("Loose rail", page.Markup), Wait);
            Assert.Contains("Broken hatch", page.Markup);
        }

        [Theory]
        [InlineData(AuditStatusEnum.Status.InProgress, false, false, true)]
        [InlineData(AuditStatusEnum.Status.Complete, false, false, false)]
        [InlineData(AuditStatusEnum.Status.InProgress, true, false, false)]
        [InlineData(AuditStatusEnum.Status.InProgress, false, true, false)]
        public void AnAudit_MayBeEdited_OnlyWhileNotCompleteArchivedOrDeleted(AuditStatusEnum.Status status, bool archived, bool deleted, bool mayEdit)
        {
            var review = this.Services.GetRequiredService<ReviewViewModel>();

            review.OnNextCurrentAudit(new AuditModel { Status = status, Archived = archived, IsDeleted = deleted, AuditSections = new() });

            Assert.Equal(mayEdit, review.AuditIsEdit);
        }
    }
}
