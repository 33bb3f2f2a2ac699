/*
 * Input for editing a root cause's details under a comet factor.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.InvestigationRootCause;

public class InvestigationRootCauseUpdateModel
{
    [Required]
    public Guid InvestigationCometFactorId { get; set; }
    [Required]
    public string Details { get; set; }
}
