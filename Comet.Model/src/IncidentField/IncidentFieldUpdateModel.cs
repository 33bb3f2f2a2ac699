/*
 * Input for a field definition: non-blank Field text, a FieldType code of at most four characters,
 * an order, a required flag and an optional escalation group.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.IncidentField;

public class IncidentFieldUpdateModel
{
    public Guid? EscalationGroupId { get; set; }

    [Required]
    public string Field { get; set; }

    [Required]
    [StringLength(4)]
    public string FieldType { get; set; }

    public bool Required { get; set; }

    [Required]
    public int Order { get; set; }
}
