/*
 * Input for an action, keyed by InvestigationActionId, with optional root cause and investigation
 * links and required, non-blank action text.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.InvestigationAction;

public class InvestigationActionUpdateModel
{
    [Key]
    public Guid InvestigationActionId { get; set; }
    public Guid? InvestigationRootCauseId { get; set; }
    public Guid? InvestigationId { get; set; }
    [Required]
    public string Action { get; set; }
}
