/*
 * Filter criteria for the investigation report. Every criterion except CometFactors and the two
 * archive flags can be left null, and the archive flags default to including archived records.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Report;

public class ReportFilterModel
{
    public Guid? InvestigationId { get; set; }
    public Guid[]? Locations { get; set; }
    public Guid[]? CategoryIds { get; set; }
    public Guid[]? Tags { get; set; }
    public Guid[]? Hazards { get; set; }
    public string[]? LatentFactors { get; set; }
    public string InvestigationType { get; set; }
    public string CometLevel { get; set; }
    public string RootCauseCategory { get; set; }
    public string Source { get; set; }
    public DateTime? From { get; set; }
    public DateTime? To { get; set; }
    public string? RootCause { get; set; }

    /// <summary>
    /// The Range check rejects negative values. In the message, {1} is filled with the minimum, 0.
    /// </summary>
    [Range(0, Int32.MaxValue, ErrorMessage = "Value for COMET Factors cannot be less than {1}.")]
    public int CometFactors { get; set; }
    public string? FailureStage { get; set; }
    public string? FailureSubStage { get; set; }
    public Guid[]? Pifs { get; set; }

    /// <summary>
    /// Both archive flags start as true, so a filter that never sets them includes archived
    /// investigations and locations.
    /// </summary>
    public bool IncludeArchivedInvestigations { get; set; } = true;

    public bool IncludeArchivedLocations { get; set; } = true;
}
