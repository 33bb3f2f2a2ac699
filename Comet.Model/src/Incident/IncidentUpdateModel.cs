/*
 * Input for writing an incident. Unlike IncidentModel, the incident and reported times are
 * DateTime values rather than strings, tags arrive as bare ids, and custom field answers come as
 * IncidentFieldModel entries. No display text is derived.
 */
using Comet.Model.IncidentField;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Incident;

public class IncidentUpdateModel
{
    public string Title { get; set; }
    /// <summary>
    /// Type and State are each limited to three characters, as in IncidentModel, and null passes
    /// the length check.
    /// </summary>
    [StringLength(3)]
    public string Type { get; set; }
    [StringLength(3)]
    public string State { get; set; }
    public Guid LocationId { get; set; }
    public bool Private { get; set; }
    public DateTime IncidentDate { get; set; }
    public DateTime IncidentTime { get; set; }
    public DateTime Reported { get; set; }
    public DateTime ReportedTime { get; set; }
    public Guid? ReportedBy { get; set; }
    public string? Description { get; set; }
    public string? CorrectiveActions { get; set; }
    public Guid? RiskMatrixSeverityId { get; set; }
    public string? Severity { get; set; }
    public Guid? PotentialRiskMatrixSeverityId { get; set; }
    public string? PotentialSeverity { get; set; }
    public Guid? RiskMatrixLikelihoodId { get; set; }
    public string? Likelihood { get; set; }
    public Guid? RiskMatrixScoreId { get; set; }
    public string? Risk { get; set; }
    public string? RiskScoreColour { get; set; }
    public string? RiskCategory { get; set; }
    /// <summary>
    /// Holds tag ids only. IncidentModel instead carries IncidentTagModel entries and derives its
    /// id array from them.
    /// </summary>
    public Guid[]? IncidentTagIds { get; set; }
    /// <summary>
    /// Each IncidentFieldModel carries its Answer alongside the field definition.
    /// </summary>
    public List<IncidentFieldModel>? IncidentFields { get; set; }
    public Guid? IncidentCategoryId { get; set; }
    public Guid? IncidentSubCategoryId { get; set; }
}
