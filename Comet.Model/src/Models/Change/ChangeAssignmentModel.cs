/*
 * Links an investigation change id to a target id for assignment.
 */
namespace Comet.Model.Models.Change;

public class ChangeAssignmentModel
{
    public Guid InvestigationChangeId { get; set; }

    public Guid TargetId { get; set; }
}
