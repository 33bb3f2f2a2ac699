/*
 * Five independent yes/no latent-factor categories recorded against one event, keyed by that
 * event's id.
 */
namespace Comet.Model.InvestigationEventLatentFactor;

public class InvestigationEventLatentFactorModel
{
    public Guid InvestigationEventId { get; set; }
    public bool IsCommunication { get; set; }
    public bool IsOperating { get; set; }
    public bool IsManagement { get; set; }
    public bool IsEquipment { get; set; }
    public bool IsTraining { get; set; }
}
