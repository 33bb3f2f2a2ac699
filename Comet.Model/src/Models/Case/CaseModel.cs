/*
 * Full case view built on the create fields, adding identity, status, reviews and an investigation
 * link. Description properties and HTML badge strings are computed on each read from the status,
 * case type and incident type codes through the constant and enum helpers. ShowApproval and
 * ApprovalReadonly both read CaseReviews and the caller's approvalEnabled flag, and
 * ApprovalEnabled combines them.
 */
using System.Text.Json.Serialization;
using Comet.Common.Constants;
using Comet.Common.Enums;
using Comet.Model.Models.Review;
using Comet.Model.RiskMatrixScoreLocation;

namespace Comet.Model.Models.Case;

public class CaseModel : CreateCaseModel
{
    /// <summary>
    /// Format slots: {0} is the background colour, {1} the text colour and {2} the label text,
    /// filled by each badge property below.
    /// </summary>
    private const string badgeStyling = "<span class=\"badge\"" +
                                        "style=\"background-color: {0}; color: {1}; margin-right: 20px\">{2}</span>";
    public Guid CaseId { get; set; }
    public string LocationName { get; set; }
    public DateTimeOffset CreatedOnDateTime { get; set; }
    public DateTimeOffset UpdatedOnDateTime { get; set; }
    public CaseStatusEnum.Status Status { get; set; }

    public string StatusDescription
    {
        get
        {
            return CaseStatusEnum.GetDescription(Status);
        }
    }

    public bool IsArchived { get; set; }
    public bool IsDeleted { get; set; }
    public bool? Reportable { get; set; }
    public bool? WorkRelated { get; set; }
    public Guid UserId { get; set; }
    public string UserName { get; set; }
    public Guid? InvestigationId { get; set; }
    public Comet.Model.Investigation.InvestigationModel Investigation { get; set; }
    public string InvestigationFormat { get; set; }
    public string ClosingRemarks { get; set; }
    public List<EntityReviewModel<CaseModel>> CaseReviews { get; set; }
    /// <summary>
    /// True only when the last review in the list exists and is closed; earlier reviews are not
    /// checked, and a null or empty list gives false.
    /// </summary>
    public bool ReviewClosed
    {
        get
        {
            return CaseReviews != null && 
                       CaseReviews.Any() && 
                       CaseReviews.LastOrDefault() != null &&
                       CaseReviews.LastOrDefault().Review.Closed;
        }
    }

    public string IncidentTypeDescription
    {
        get
        {
            return IncidentTypeConstant.GetDescription(IncidentType);
        }
    }

    public string CaseTypeDescription
    {
        get
        {
            return CaseTypeConstants.GetDescription(CaseType);
        }
    }

    // Display
    public string StatusBadge
    {
        get
        {
            return string.Format(
                badgeStyling,
                CaseStatusEnum.GetColor(Status),
                CaseStatusEnum.GetTextColor(Status),
                Status.GetDescription());
        }
    }

    public string IncidentTypeBadge
    {
        get
        {
            return string.Format(
                badgeStyling,
                IncidentTypeConstant.GetColour(IncidentType),
                IncidentTypeConstant.GetTextColor(IncidentType),
                IncidentTypeConstant.GetDescription(IncidentType));
        }
    }

    public string CaseTypeBadge
    {
        get
        {
            return string.Format(
                badgeStyling,
                CaseTypeConstants.GetColour(CaseType),
                CaseTypeConstants.GetTextColour(CaseType),
                CaseTypeConstants.GetDescription(CaseType));
        }
    }

    public RiskMatrixScoreLocationModel RiskMatrixScoreLocation { get; set; }

    public string CaseNumberString { get; set; }

    /// <summary>
    /// A public field rather than a property, starting as an empty list instead of null.
    /// </summary>
    public List<string> Checklist = new();

    /// <summary>
    /// Returns true whenever any non-deleted review exists, whatever the flag. Otherwise, with
    /// approval enabled, approval shows unless the status is NotActive or Completed. With approval
    /// disabled, it shows only when the linked investigation's status is "DRA", and a null
    /// Investigation gives false.
    /// </summary>
    public bool ShowApproval(bool approvalEnabled)
    {
        if (CaseReviews != null && CaseReviews
            .Where(cr => !cr.Review.Deleted).Any()) return true;

        if (approvalEnabled)
            return Status != CaseStatusEnum.Status.NotActive && Status != CaseStatusEnum.Status.Completed;
        else
            return Investigation?.Status == "DRA";
    }

    /// <summary>
    /// Read-only only when at least one review exists, every non-deleted review is closed and
    /// approval is disabled. For example, two closed reviews give true when approvalEnabled is
    /// false and false when it is true. If every review is deleted, All over the empty set is true,
    /// so the result again follows the flag.
    /// </summary>
    public bool ApprovalReadonly(bool approvalEnabled)
    {
        if (CaseReviews != null && CaseReviews.Any() && CaseReviews
            .Where(cr => !cr.Review.Deleted).All(cr => cr.Review.Closed))
            return !approvalEnabled;

        return false;
    }

    /// <summary>
    /// Requires the approval to be shown and not read-only. When the flag is true, ApprovalReadonly
    /// is always false, so this equals ShowApproval(true).
    /// </summary>
    public bool ApprovalEnabled(bool approvalEnabled)
    {
        return ShowApproval(approvalEnabled) && !ApprovalReadonly(approvalEnabled);
    }
}
