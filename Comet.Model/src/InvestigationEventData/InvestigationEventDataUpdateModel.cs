using System.ComponentModel.DataAnnotations;
using Comet.Model.InvestigationEventDataLatentFactor;

namespace Comet.Model.InvestigationEventData;

/// <summary>
/// Defines the <see cref="InvestigationEventDataUpdateModel" />
/// </summary>
public class InvestigationEventDataUpdateModel
{
    /// <summary>
    /// Gets or sets the InvestigationEventDataId.
    /// </summary>
    [Key]
    public required Guid InvestigationEventDataId { get; set; }

    /// <summary>
    /// Gets or sets the InvestigationEventId.
    /// </summary>
    [Required]
    public required Guid InvestigationEventId { get; set; }

    /// <summary>
    /// Gets or sets the Order.
    /// </summary>
    [Required]
    public required int Order { get; set; }

    /// <summary>
    /// Gets or sets the Description.
    /// </summary>
    [Required]
    public required string Description { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether IsCometFactor.
    /// </summary>
    public bool? IsCometFactor { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether IsCausal.
    /// </summary>
    public bool IsCausal { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether IsHumanFactor.
    /// </summary>
    public bool? IsHumanFactor { get; set; }

    /// <summary>
    /// Gets or sets the InvestigationCometFactorId.
    /// </summary>
    public Guid? InvestigationCometFactorId { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether IsChange.
    /// </summary>
    public bool? IsChange { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether IsBarrier.
    /// </summary>
    public bool? IsBarrier { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether IsLatentFactor.
    /// </summary>
    public bool? IsLatentFactor { get; set; }

    /// <summary>
    /// Gets or sets the LatentFactor.
    /// </summary>
    public InvestigationEventDataLatentFactorModel? LatentFactor { get; set; }

    /// <summary>
    /// Gets or sets the Modified.
    /// </summary>
    [Required]
    public required DateTime Modified { get; set; }

    /// <summary>
    /// Gets or sets the ModifiedBy.
    /// </summary>
    [Required]
    [StringLength(255)]
    public required string ModifiedBy { get; set; }

    /// <summary>
    /// Gets or sets the Created.
    /// </summary>
    [Required]
    public required DateTime Created { get; set; }

    /// <summary>
    /// Gets or sets the CreatedBy.
    /// </summary>
    [Required]
    [StringLength(255)]
    public required string CreatedBy { get; set; }

    /// <summary>
    /// Gets or sets the EvidenceIds.
    /// </summary>
    public List<Guid>? EvidenceIds { get; set; }

    /// <summary>
    /// Gets or sets the BorderColor.
    /// </summary>
    public string? BorderColor { get; set; }
}
