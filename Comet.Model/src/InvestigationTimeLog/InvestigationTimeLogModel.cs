/*
 * Adds the stored key to the time-log values used for updates.
 */
namespace Comet.Model.InvestigationTimeLog;

public class InvestigationTimeLogModel : InvestigationTimeLogUpdateModel
{
    public Guid InvestigationTimeLogId { get; set; }
}
