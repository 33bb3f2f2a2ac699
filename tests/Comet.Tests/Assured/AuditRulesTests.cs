/*
 * Checks audit rules against a running API and the app's own services and pages, which the base
 * page-test class supplies together with the seeded audit and question ids. Most tests seed or
 * create audits through the base helpers, act through a UI service, view model or rendered page,
 * then assert on the API's stored records or on the model's derived values. The view-model tests
 * instead build an AuditModel in memory and read a single flag, with no API call.
 */
using Bunit;
using Comet.Application.Assured.AuditFindings;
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
            // Seeding sets this.AuditId, which the waits below match against.
            await this.SeedAuditAsync("Quay audit");
            var summary = this.Service<IAuditSummaryUiService>();
            var audit = await this.Service<IAuditRestService>().GetByIdAsync(this.AuditId);

            await summary.UpdateAndCloseAudit(audit);
            // Status is compared as the enum's integer written as text, and a closed audit must
            // also carry an end date.
            await this.WaitForApiAsync("audit", audits => audits.Any(a => Text(a, "auditId") == this.AuditId.ToString() && Text(a, "status") == ((int)AuditStatusEnum.Status.Closed).ToString() && a["endDate"] != null));

            // The audit object read before closing is passed in again; the API record must come
            // back to InProgress with its end date cleared.
            await summary.ReOpenAudit(audit);
            await this.WaitForApiAsync("audit", audits => audits.Any(a => Text(a, "auditId") == this.AuditId.ToString() && Text(a, "status") == ((int)AuditStatusEnum.Status.InProgress).ToString() && a["endDate"] == null));
        }

        /// <summary>Once an audit has been made and worked, a second and a third are each made from their own template.</summary>
        [Fact]
        public async Task Dashboard_ASecondAndThirdAudit_EachPickTheirTemplate()
        {
            // The completed seed audit makes sure the two audits created below are not the first
            // one on the dashboard.
            await this.SeedAuditAsync("Slipway audit", completed: true);

            foreach (var title in new[] { "Second slipway audit", "Third slipway audit" })
            {
                // Each template has one question naming its own title, so an audit built from the
                // wrong template fails the assertion.
                await this.CreateTemplateAsync(title + " template", false, Array.Empty<string>(), ("Winch", "Winch brake", $"Does the brake of the {title} hold?"));
                var auditId = await this.CreateAuditAsync(title, title + " template");

                // Single also requires that the audit got exactly one question.
                Assert.Equal($"Does the brake of the {title} hold?", Text(this.QuestionsOf(auditId).Single(), "question"));
            }
        }

        /// <summary>
        /// Audits made on the dashboard's dialog, planned to start some days from today for some days, started (and closed) or not.
        /// </summary>
        [Theory]
        [InlineData("Late audit", -4, 3, false, false, AuditStatusEnum.Status.Overdue)]
        [InlineData("Unmade audit", -1, 4, false, false, AuditStatusEnum.Status.UnMade)]
        [InlineData("Running audit", -1, 4, true, false, AuditStatusEnum.Status.Open)]
        [InlineData("Closed late audit", -4, 3, true, true, AuditStatusEnum.Status.Closed)]
        public async Task TheDashboard_ShowsAnOpenAuditPastItsDates_AsOverdueOrUnmade(string title, int startDays, int duration, bool started, bool closed, AuditStatusEnum.Status shown)
        {
            await this.SignInAsync();
            await this.CreateTemplateAsync(title + " template", false, Array.Empty<string>(), ("Quay", "Bollards", "Are the bollards sound?"));
            // For example "Late audit" starts 4 days back and runs 3 days, so its planned window
            // ends a day before today, while "Unmade audit" starts a day back and runs 4 days,
            // still inside its window.
            var auditId = await this.CreateAuditAsync(title, title + " template", startDays, duration, started);
            if (closed)
            {
                await this.Service<IAuditSummaryUiService>().UpdateAndCloseAudit(await this.Service<IAuditRestService>().GetByIdAsync(auditId));
            }

            var audits = this.Service<IAuditUiService>();
            List<AuditModel> listed = null;
            // Subscribing before the load lets the loaded list land in listed; if nothing is
            // pushed, listed stays null and the assertion throws.
            using var subscription = audits.AuditsForDashboard.Subscribe(a => listed = a);

            await audits.LoadAuditsForDashboardAsync();

            // DisplayStatus is checked here, not the stored Status.
            Assert.Equal(shown, listed.Single(a => a.Title == title).DisplayStatus);
        }

        [Theory]
        [InlineData(true, AuditStatusEnum.Status.Complete, false)]
        [InlineData(false, AuditStatusEnum.Status.Requested, false)]
        [InlineData(false, AuditStatusEnum.Status.InProgress, true)]
        public async Task OnlyAnAdministrator_MayEditAnAuditOnceItHasMovedOn(bool signedIn, AuditStatusEnum.Status status, bool locked)
        {
            // Only the first row signs in. It expects a Complete audit to stay editable, while a
            // signed-out user is locked out of an InProgress audit but not a Requested one.
            if (signedIn)
            {
                await this.SignInAsync();
            }

            var table = this.Services.GetRequiredService<DashboardAuditsTableViewModel>();

            // The model carries only a status, so the rule is judged without any API data.
            Assert.Equal(locked, table.DisableEditingAudit(new AuditModel { Status = status }));
        }

        [Fact]
        public async Task AScoreFilter_OnReview_KeepsOnlyTheFindingsOfThatScore()
        {
            // The seeded audit already holds a finding titled "Loose rail"; one Major finding is
            // then added.
            await this.SeedAuditAsync("Scored audit", findingScores: new[] { "Major", "Minor" });
            var findings = this.RenderPage<AuditFindings>(p => p.Add(c => c.AuditId, this.AuditId));
            await this.AddFindingAsync(findings, this.QuestionId, "Broken hatch", "Hatch cannot be closed", score: "Major");
            await this.CompleteQuestionAsync(findings, this.QuestionId);
            var page = this.RenderPage<Review>(p => p.Add(c => c.AuditId, this.AuditId));
            // Waiting until the seeded finding is shown means its later absence comes from the
            // filter, not from a page still loading.
            page.WaitForAssertion(() => Assert.Contains("Loose rail", page.Markup), Wait);

            ClickInPage(page, "Major");

            // The added Major finding must remain after the filter hides "Loose rail".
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

            // An empty section list is passed so the view model gets sections without any
            // questions; any one of Complete, archived or deleted turns AuditIsEdit off.
            review.OnNextCurrentAudit(new AuditModel { Status = status, Archived = archived, IsDeleted = deleted, AuditSections = new() });

            Assert.Equal(mayEdit, review.AuditIsEdit);
        }
    }
}
