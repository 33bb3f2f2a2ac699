using System.ComponentModel.DataAnnotations;
using Comet.Model.CometFactorPerformanceFactor;

namespace Comet.Model.InvestigationCometFactorEvidence;

/// <summary>
/// Links one causal factor to a single item of evidence, either an investigation event or an event
/// data item, both of which are optional ids.
/// </summary>
public class InvestigationCometFactorEvidenceModel
{
    /// <summary>
    /// Gets or sets the InvestigationCometFactorEvidenceId.
    /// </summary>
    public Guid InvestigationCometFactorEvidenceId { get; set; }

    /// <summary>
    /// Gets or sets the InvestigationCometFactorId.
    /// </summary>
    [Required]
    public required Guid InvestigationCometFactorId { get; set; }

    /// <summary>
    /// Gets or sets the InvestigationEventId.
    /// </summary>
    public Guid? InvestigationEventId { get; set; }

    /// <summary>
    /// Gets or sets the InvestigationEventDataId.
    /// </summary>
    public Guid? InvestigationEventDataId { get; set; }

    /// <summary>
    /// Not marked Required, so it stays DateTime.MinValue unless the caller sets it.
    /// </summary>
    public DateTime Created { get; set; }
}
