/*
 * Input for adding a data item to an existing event; both members are required.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.InvestigationEventData;

public class InvestigationEventDataCreateModel
{
    [Required]
    public Guid InvestigationEventId { get; set; }

    [Required]
    public string Description { get; set; }
}
