/*
 * Input for a field option. Option must be non-blank, while the field id, order and escalation
 * flag are value types that always carry a value.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.IncidentFieldOption;

public class IncidentFieldOptionUpdateModel
{
    [Required]
    public Guid IncidentFieldId { get; set; }
    [Required]
    public string Option { get; set; }
    [Required]
    public int Order { get; set; }
    [Required]
    public bool IsEscalation { get; set; }
}
