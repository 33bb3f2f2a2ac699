/*
 * Tests the approval rules on the models. CaseModel.ShowApproval, ApprovalReadonly and
 * ApprovalEnabled take the approval setting as an argument, and AuditModel.ShowApproval depends on
 * its template and reviews. AuditReportModel.DisplayStatus is checked against a start date set
 * relative to today in UTC. The Reviews helper builds the review lists that both the case and the
 * audit tests rely on.
 */
using Comet.Common.Enums;
using Comet.Model.Audit;
using Comet.Model.AuditTemplate;
using Comet.Model.Models.Case;
using Comet.Model.Models.Review;
using Xunit;

namespace Comet.Tests.Model;

/// <summary>
/// Whether the review and approval section of a case or an audit is shown and editable, and the
/// status an audit row shows.
/// </summary>
public class ApprovalSectionTests
{
    /// <summary>
    /// Each (Deleted, Closed) pair becomes one review entry; a live review is one that is not
    /// deleted.
    /// </summary>
    private static List<EntityReviewModel<T>> Reviews<T>(params (bool Deleted, bool Closed)[] reviews) =>
        reviews.Select(r => new EntityReviewModel<T> { Review = new ReviewModel { Deleted = r.Deleted, Closed = r.Closed } }).ToList();

    /// <summary>
    /// With approval on, the section shows only for a New case. With approval off and no reviews,
    /// it shows only when the investigation is in DRA; CLS or no investigation at all hides it.
    /// </summary>
    [Theory]
    [InlineData(true, CaseStatusEnum.Status.New, null, true)]
    [InlineData(true, CaseStatusEnum.Status.NotActive, null, false)]
    [InlineData(true, CaseStatusEnum.Status.Completed, null, false)]
    [InlineData(false, CaseStatusEnum.Status.New, "DRA", true)]
    [InlineData(false, CaseStatusEnum.Status.New, "CLS", false)]
    [InlineData(false, CaseStatusEnum.Status.New, null, false)]
    public void Case_ShowApproval_WithoutReviews_DependsOnSettingAndStatus(bool approvalEnabled, CaseStatusEnum.Status status, string investigationStatus, bool expected)
    {
        var caseModel = new CaseModel
        {
            Status = status,
            Investigation = investigationStatus == null ? null : new Comet.Model.Investigation.InvestigationModel { Status = investigationStatus }
        };

        Assert.Equal(expected, caseModel.ShowApproval(approvalEnabled));
    }

    [Theory]
    [InlineData(false, false, false)]
    [InlineData(false, true, true)]
    [InlineData(true, true, false)]
    public void Case_ALiveReview_ShowsTheSection_ReadonlyOnceClosedWithApprovalOff(bool approvalEnabled, bool reviewClosed, bool expectedReadonly)
    {
        // NotActive alone hides the section, as the previous theory shows. Here one live review,
        // plus one deleted review, is enough to show it.
        var caseModel = new CaseModel
        {
            Status = CaseStatusEnum.Status.NotActive,
            CaseReviews = Reviews<CaseModel>((false, reviewClosed), (true, false))
        };

        Assert.True(caseModel.ShowApproval(approvalEnabled));
        Assert.Equal(expectedReadonly, caseModel.ApprovalReadonly(approvalEnabled));
        // The two results are always opposites: the section is readonly only when the live review
        // is closed and approval is off.
        Assert.Equal(!expectedReadonly, caseModel.ApprovalEnabled(approvalEnabled));
    }

    /// <summary>
    /// An InProgress audit shows the section when approval is required or a live review exists. A
    /// Closed audit shows it only when a live review exists, whatever the template requires.
    /// </summary>
    [Theory]
    [InlineData(AuditStatusEnum.Status.InProgress, true, false, true)]
    [InlineData(AuditStatusEnum.Status.InProgress, false, false, false)]
    [InlineData(AuditStatusEnum.Status.InProgress, false, true, true)]
    [InlineData(AuditStatusEnum.Status.Closed, true, false, false)]
    [InlineData(AuditStatusEnum.Status.Closed, true, true, true)]
    public void Audit_ShowApproval(AuditStatusEnum.Status status, bool approvalRequired, bool hasLiveReview, bool expected)
    {
        var audit = new AuditModel
        {
            Status = status,
            AuditTemplate = new AuditTemplateModel { ApprovalRequired = approvalRequired },
            ReviewAndApprovals = hasLiveReview ? Reviews<AuditModel>((false, false), (true, false)) : Reviews<AuditModel>((true, false))
        };

        Assert.Equal(expected, audit.ShowApproval);
    }

    [Theory]
    [InlineData(AuditStatusEnum.Status.NotStarted, -1, AuditStatusEnum.Status.OverDue)]
    [InlineData(AuditStatusEnum.Status.NotStarted, 0, AuditStatusEnum.Status.NotStarted)]
    [InlineData(AuditStatusEnum.Status.Started, -1, AuditStatusEnum.Status.Started)]
    public void AuditReport_DisplayStatus_IsOverdueWhenNotStartedAfterItsStartDay(AuditStatusEnum.Status status, int daysFromToday, AuditStatusEnum.Status expected)
    {
        // The start date is built from the UTC date. NotStarted becomes OverDue once the start day
        // has passed, but not on the start day itself, and Started is never turned into OverDue.
        var audit = new AuditReportModel { Status = status, StartDate = DateTime.UtcNow.Date.AddDays(daysFromToday) };

        Assert.Equal(expected, audit.DisplayStatus);
    }
}
