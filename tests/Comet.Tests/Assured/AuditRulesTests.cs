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
    /// API, and when an audit may still be edited.
    /// </summary>
    public class AuditRulesTests : AdminPageTests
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
