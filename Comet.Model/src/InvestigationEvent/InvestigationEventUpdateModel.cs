/*
 * Input for editing an event. It mirrors most values that InvestigationEventModel.ApplyChanges
 * copies and adds the latent-factor object. Required on the int, bool and DateTime members is
 * always met because those values cannot be null, so 0, false or a default DateTime pass
 * validation.
 */
using Comet.Model.InvestigationEventLatentFactor;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.InvestigationEvent;

public class InvestigationEventUpdateModel
{
    [Required]
    public Guid InvestigationId { get; set; }

    [Required]
    public int Order { get; set; }

    public DateTime? Date { get; set; }

    public TimeSpan? Time { get; set; }

    public DateTime? DateAndTime { get; set; }

    [Required]
    public string Description { get; set; }

    [Required]
    public bool IsIncident { get; set; }

    public bool? IsCometFactor { get; set; }

    public bool IsCausal { get; set; }

    public bool? IsHumanFactor { get; set; }

    public bool? IsChange { get; set; }

    public bool? IsBarrier { get; set; }

    public bool? IsLatentFactor { get; set; }

    public Guid? InvestigationCometFactorId { get; set; }

    [Required]
    public DateTime Modified { get; set; }

    /// <summary>
    /// Caps the name at 255 characters; the Required above it is what rejects null or blank text.
    /// </summary>
    [Required]
    [StringLength(255)]
    public string ModifiedBy { get; set; }

    [Required]
    public DateTime Created { get; set; }

    [Required]
    [StringLength(255)]
    public string CreatedBy { get; set; }

    public List<Guid> EvidenceIds { get; set; }
    public InvestigationEventLatentFactorModel LatentFactor { get; set; }
    public string BorderColor { get; set; }

}
