/*
 * Links one hazard to an investigation, keeping the hazard's id and text alongside the link's own
 * key.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.InvestigationHazard;

public class InvestigationHazardModel
{
    [Key]
    public Guid InvestigationHazardId { get; set; }

    [Required]
    public Guid InvestigationId { get; set; }

    [Required]
    public Guid HazardId { get; set; }

    [Required]
    public string Hazard { get; set; }
}
