/*
 * Carries one event data item's new position within its event; all three values must be supplied.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.InvestigationEventData;

public class InvestigationEventDataOrderModel
{
    [Required]
    public required Guid InvestigationEventId { get; set; }
    [Required]
    public required Guid InvestigationEventDataId { get; set; }
    [Required]
    public required int Order { get; set; }
}
