/*
 * Flattened case data for a printed report, with the event time already held as a string and the
 * categories as one string. Type and status descriptions are looked up from their codes on each
 * read. The companion classes below hold per-category impact ratings and extra risk ratings as
 * plain display strings.
 */
using Comet.Data.ViewModel.InvestigationReport;
using Comet.Common.Constants;
using Comet.Common.Enums;
using Comet.Model.Models.CaseAction;
using Comet.Model.Models.CaseAttachment;
using Comet.Model.Models.CaseCategoryClassification;
using Comet.Model.RiskMatrixScoreLocation;

namespace Comet.Model.Models.Case;

public class CaseReportModel
{
    /// <summary>
    /// Starts as an empty list, unlike the other lists here, which stay null until assigned.
    /// </summary>
    public List<ImagePrintModel> Images { get; set; } = new List<ImagePrintModel>();

    public Guid CaseId { get; set; }
    public string Name { get; set; }
    public string CaseType { get; set; }
    public string IncidentType { get; set; }

    public string CaseTypeDescription
    {
        get
        {
            return CaseTypeConstants.GetDescription(CaseType);
        }
    }

    public string IncidentTypeDescription
    {
        get
        {
            return IncidentTypeConstant.GetDescription(IncidentType);
        }
    }

    public string AffectedParty { get; set; }
    /// <summary>
    /// Held as text rather than as a DateTime as on the case models, so whoever fills it chooses
    /// the format.
    /// </summary>
    public string EventDateTime { get; set; }
    public string ActionTaken { get; set; }
    public string WorkActivity { get; set; }
    public string Description { get; set; }
    public string LocationName  { get; set; }
    public string Categories { get; set; }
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
    public bool? Private { get; set; }
    public bool? Reportable { get; set; }
    public bool? WorkRelated { get; set; }
    public Guid UserId { get; set; }
    public string UserName { get; set; }
    public Guid? InvestigationId { get; set; }
    public string InvestigationFormat { get; set; }
    public string InvestigationName { get; set; }
    public string ClosingRemarks { get; set; }
    public RiskMatrixScoreLocationModel RiskMatrixScoreLocation { get; set; }
    public List<CaseCategoryClassificationModel> CaseCategoryClassifications { get; set; }
    public List<CaseActionModel> CaseActions { get; set; }
    /// <summary>
    /// Virtual, so a derived type can override how attachments are supplied.
    /// </summary>
    public virtual List<CaseAttachmentModel> CaseAttachments { get; set; }
    public List<ClassificationCategory> ClassificationCategories { get; set; }
    public string RiskRating { get; set; }
    public string RiskRatingGuidance { get; set; }
    public List<OtherRiskRating> OtherRiskRatings { get; set; }
    public string? Tags { get; set; }
}

/// <summary>
/// Wraps a single rating string so that a list of further ratings can be carried alongside the main
/// RiskRating.
/// </summary>
public class OtherRiskRating 
{
    public string RiskRating { get; set; }
}

/// <summary>
/// Groups a category name with its impact rows for report rendering.
/// </summary>
public class ClassificationCategory
{
    public string Name { get; set; }
    public List<ImpactClassification> Impacts { get; set; }
}

/// <summary>
/// One impact row: severity, potential risk, likelihood and overall rating kept as display strings
/// next to the impact id.
/// </summary>
public class ImpactClassification
{
    public Guid RiskMatrixImpactId { get; set; }
    public string Name { get; set; }
    public string ActualSeverity { get; set; }
    public string PotentialRisk { get; set; }
    public string Likelihood { get; set; }
    public string RiskRating { get; set; }
}
