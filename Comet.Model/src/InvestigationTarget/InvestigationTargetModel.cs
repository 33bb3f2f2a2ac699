/*
 * Links one free-text target to an investigation; only the text is marked required.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.InvestigationTarget;

public class InvestigationTargetModel
{
    [Key]
    public Guid InvestigationTargetId { get; set; }

    public Guid InvestigationId { get; set; }

    [Required]
    public string Target { get; set; }
}
