/*
 * Read shape of an investigation action: optional links to a root cause and an investigation,
 * their display text, and the action entity id together with the loaded ActionModel when present.
 */
using Comet.Model.Action;

namespace Comet.Model.InvestigationAction;

public class InvestigationActionModel
{
    public Guid InvestigationActionId { get; set; }
    public Guid? InvestigationRootCauseId { get; set; }
    public string InvestigationRootCauseRootCause { get; set; }
    public string RootCause { get; set; }
    public Guid? InvestigationId { get; set; }
    public string InvestigationName { get; set; }
    public Guid ActionEntityId { get; set; }
    public ActionModel? ActionEntity{ get; set; }
}
