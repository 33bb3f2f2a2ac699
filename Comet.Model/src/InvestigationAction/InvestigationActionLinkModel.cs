/*
 * Names an action entity and, optionally, the investigation root cause it is linked to.
 */
namespace Comet.Model.InvestigationAction;

public class InvestigationActionLinkModel
{
    public Guid ActionEntityId { get; set; }
    public Guid? InvestigationRootCauseId { get; set; }
}
