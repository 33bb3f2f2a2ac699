/*
 * Input for creating an event under an investigation; date and time are optional, description
 * required.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.InvestigationEvent;

public class InvestigationEventCreateModel
{
    [Required] public Guid InvestigationId { get; set; }

    public DateTime? Date { get; set; }

    public TimeSpan? Time { get; set; }

    [Required] public string Description { get; set; }
}
