/*
 * Describes one task within an investigation, optionally tied to an event or an event data item.
 * It carries copied names and descriptions for display, an assignee, and completion and creation
 * audit values.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.InvestigationTask;

public class InvestigationTaskModel
{
    [Key]
    public Guid InvestigationTaskId { get; set; }

    public Guid InvestigationId { get; set; }

    public string InvestigationName { get; set; }

    public Guid? InvestigationEventId { get; set; }
    public string InvestigationEventDescription { get; set; }

    public Guid? InvestigationEventDataId { get; set; }
    public string InvestigationEventDataDescription { get; set; }

    public string AssignedTo { get; set; }

    public Guid? UserId { get; set; }

    [Required] public string Task { get; set; }

    [Required] public DateTime Date { get; set; }
    /// <summary>
    /// Date with its time of day set to midnight, for grouping or comparing by day.
    /// </summary>
    public DateTime DateOnly => Date.Date;

    [Required] public bool Completed { get; set; }

    [StringLength(255)]
    public string CompletedBy { get; set; }
    [Required] public DateTime Created { get; set; }

    [Required]
    [StringLength(255)]
    public string CreatedBy { get; set; }
}
