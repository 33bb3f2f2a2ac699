using System.Text.Json.Nodes;
using Bunit;
using Comet.Common.Enums;
using Comet.Tests.Administration;
using Comet.Tests.Infrastructure;
using Microsoft.AspNetCore.Components;

namespace Comet.Tests.Assured
{
    /// <summary>
    /// An audit page rendered directly (behind the licence check) over one audit in progress that
    /// the API stand-in holds with a section, an answered question and a finding, as the server
    /// keeps a started audit.
    /// </summary>
    public abstract class AuditPageTests : AdminPageTests
    {
        protected AuditPageTests(ApiServer api) : base(api)
        {
        }

        protected Guid AuditId { get; private set; }

        protected Guid QuestionId { get; private set; }

        protected Guid FindingId { get; private set; }

        /// <summary>Signs in and stores the audit; "audit" adds to what the audit record holds.</summary>
        protected async Task SeedAuditAsync(string title, bool completed = false, object template = null, object[] findingScores = null)
        {
            await this.SignInAsync();
            this.AuditId = Id(await this.CreateAsync("audit", new
            {
                title, status = (int)AuditStatusEnum.Status.InProgress, startDate = DateTime.Today, plannedStartDate = DateTime.Today,
                plannedEndDate = DateTime.Today.AddDays(5), auditTemplate = template, auditTemplateFindingScoringSetScores = findingScores ?? Array.Empty<object>(),
            }), "auditId");
            var sectionId = Id(await this.CreateAsync("auditsection", new { auditId = this.AuditId, name = "Main deck", order = 1 }), "auditSectionId");
            this.QuestionId = Id(await this.CreateAsync("auditsectionquestion", new
            {
                auditSectionId = sectionId, name = "Guard rails", question = "Are the guard rails fitted?", order = 1, completed,
                auditSample = "Rails of the main deck", evidence = "One rail is loose",
            }), "auditSectionQuestionId");
            this.FindingId = Id(await this.CreateAsync("auditsectionquestionfinding", new { auditSectionQuestionId = this.QuestionId, name = "Loose rail", description = "Rail by the gangway is loose" }), "auditSectionQuestionFindingId");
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

        protected static Guid Id(JsonObject record, string property) => Guid.Parse(Text(record, property));
    }
}
