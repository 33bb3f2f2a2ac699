/*
 * Input for attaching a root-map entry as a root cause of a comet factor.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.InvestigationRootCause;

public class InvestigationRootCauseCreateModel
{
    [Required] public Guid InvestigationCometFactorId { get; set; }

    [Required] public Guid RootMapId { get; set; }
}
