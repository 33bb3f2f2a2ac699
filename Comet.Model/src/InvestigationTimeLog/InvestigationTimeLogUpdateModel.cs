/*
 * Input for saving a time-log entry's text against an investigation.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.InvestigationTimeLog;

public class InvestigationTimeLogUpdateModel
{
    [Required] public Guid InvestigationId { get; set; }

    public string Content { get; set; }
}
