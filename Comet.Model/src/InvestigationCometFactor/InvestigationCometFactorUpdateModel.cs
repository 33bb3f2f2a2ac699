using System.ComponentModel.DataAnnotations;

namespace Comet.Model.InvestigationCometFactor;

/// <summary>
/// Fields a form may change on a causal factor; the id, investigation, number and description are
/// all required, and the three Is flags stay null when left unanswered.
/// </summary>
public class InvestigationCometFactorUpdateModel
{
    /// <summary>
    /// Gets or sets the InvestigationCometFactorId.
    /// </summary>
    [Key]
    public required Guid InvestigationCometFactorId { get; set; }

    /// <summary>
    /// Gets or sets the InvestigationId.
    /// </summary>
    [Required]
    public required Guid InvestigationId { get; set; }

    /// <summary>
    /// Gets or sets the Number.
    /// </summary>
    [Required]
    public required int Number { get; set; }

    /// <summary>
    /// Gets or sets the Description.
    /// </summary>
    [Required]
    public required string Description { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether IsChange.
    /// </summary>
    public bool? IsChange { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether IsBarrier.
    /// </summary>
    public bool? IsBarrier { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether IsHumanFactor.
    /// </summary>
    public bool? IsHumanFactor { get; set; }

    /// <summary>
    /// Free text with no length limit, unlike the three-character stage codes.
    /// </summary>
    public string? DecisionLogic { get; set; }

    /// <summary>
    /// Gets or sets the FailureStageIdentification.
    /// </summary>
    [StringLength(3)]
    public string? FailureStageIdentification { get; set; }

    /// <summary>
    /// Gets or sets the FailureSubStageIdentification.
    /// </summary>
    [StringLength(3)]
    public string? FailureSubStageIdentification { get; set; }

    public string? FailureStageDecisionLogic { get; set; }
}
