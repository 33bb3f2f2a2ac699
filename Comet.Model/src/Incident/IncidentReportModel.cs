/*
 * Holds one incident's report data, including its tags, risk matrix entries with their display
 * text, and a list of images. Several read-only properties are computed on every read from stored
 * fields: the type description from Type, date strings from the two DateTime values, and tag IDs
 * from the tag list.
 */
using Comet.Common.Constants;
using Comet.Model.IncidentTag;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Incident;

/// <summary>
/// This is the same shape as IncidentModel plus Images, so changes to one should be mirrored in the
/// other.
/// </summary>
public class IncidentReportModel
{
    [Key]
    [Required]
    public Guid IncidentId { get; set; }
    public Guid? InvestigationId { get; set; }
    public string Title { get; set; }
    /// <summary>
    /// StringLength(3) makes data-annotation validation reject a Type longer than three characters,
    /// and State below has the same limit.
    /// </summary>
    [StringLength(3)]
    public string Type { get; set; }
    /// <summary>
    /// This is not stored, so it is worked out again from Type each time it is read.
    /// </summary>
    public string TypeDescription { get { return IncidentTypeConstant.GetDescription(Type); } }
    [StringLength(3)]
    public string State { get; set; }
    public Guid LocationId { get; set; }
    public Guid LocationRegionId { get; set; }
    public string LocationName { get; set; }
    public bool Private { get; set; }
    public Guid? SubLocationId { get; set; }
    public string SubLocationName { get; set; }
    public DateTime IncidentDate { get; set; }
    /// <summary>
    /// This uses the same "dd-MMM-yyyy" pattern as IncidentModel.
    /// </summary>
    public string IncidentDateString { get { return IncidentDate.ToString("dd-MMM-yyyy"); } }
    public string? IncidentTime { get; set; }
    public DateTime Reported { get; set; }
    /// <summary>
    /// This uses the same culture-dependent format as IncidentDateString, with the time of day kept
    /// separately in ReportedTime.
    /// </summary>
    public string ReportedString { get { return Reported.ToString("dd-MMM-yyyy"); } }
    public string? ReportedTime { get; set; }
    public Guid? ReportedBy { get; set; }
    public string? ReportedByName { get; set; }
    public string? Description { get; set; }
    public string? CorrectiveActions { get; set; }
    public List<IncidentTagModel>? IncidentTags { get; set; }
    /// <summary>
    /// This is empty when IncidentTags is null.
    /// </summary>
    public Guid[] IncidentTagIds { get { return IncidentTags?.Select(x => x.TagId).ToArray() ?? Array.Empty<Guid>(); } }
    public DateTime Created { get; set; }
    public Guid? CreatedBy { get; set; }
    public Guid? RiskMatrixSeverityId { get; set; }
    public string? Severity { get; set; }
    /// <summary>
    /// Potential severity is held apart from actual severity, each with its own ID and display
    /// text.
    /// </summary>
    public Guid? PotentialRiskMatrixSeverityId { get; set; }
    public string? PotentialSeverity { get; set; }
    public Guid? RiskMatrixLikelihoodId { get; set; }
    public string? Likelihood { get; set; }
    public Guid? RiskMatrixScoreId { get; set; }
    public string? Risk { get; set; }
    public string? RiskScoreColour { get; set; }
    public string? RiskCategory { get; set; }
    public Guid? IncidentCategoryId { get; set; }
    public string IncidentCategoryName { get; set; }
    public Guid? IncidentSubCategoryId { get; set; }
    public string IncidentSubCategoryName { get; set; }
    /// <summary>
    /// Because this is nullable, readers must handle a null list as well as an empty one.
    /// </summary>
    public List<IncidentImageModel>? Images { get; set; }
}
