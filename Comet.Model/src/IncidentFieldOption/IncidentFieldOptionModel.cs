/*
 * One selectable option of an incident field, with its display order, an escalation flag and a
 * creation time.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.IncidentFieldOption;

public class IncidentFieldOptionModel
{
    [Key]
    public Guid IncidentFieldOptionId { get; set; }
    public Guid IncidentFieldId { get; set; }
    public string Option { get; set; }
    [Required]
    public int Order { get; set; }
    public bool IsEscalation { get; set; }
    public DateTime Created { get; set; }
}
