/*
 * Pairs an event id with its new position, for reordering events.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.InvestigationEvent;

public class InvestigationEventOrderModel
{
    [Required]
    public Guid InvestigationEventId { get; set; }

    [Required]
    public int Order { get; set; }
}
