/*
 * Input for setting an investigation's hazard: InvestigationHazardModel's values without the
 * link's key.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.InvestigationHazard;

public class InvestigationHazardUpdateModel
{
    [Required]
    public Guid InvestigationId { get; set; }

    [Required]
    public Guid HazardId { get; set; }

    [Required]
    public string Hazard { get; set; }
}
