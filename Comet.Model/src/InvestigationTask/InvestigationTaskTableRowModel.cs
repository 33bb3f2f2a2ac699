/*
 * One task row for a table. Required on the nullable Date rejects null, and DateOnly is null
 * whenever Date is.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.InvestigationTask;

public class InvestigationTaskTableRowModel
{
    public Guid InvestigationId { get; set; }
    public string InvestigationName { get; set; }
    public string AssignedTo { get; set; }

    [Required]
    public string Task { get; set; }

    [Required]
    public DateTime? Date { get; set; }
    public DateTime? DateOnly => Date?.Date;
}
