/*
 * The same five latent factor flags as the event data version, but attached to an event as a
 * whole.
 */
using System;

namespace Comet.Model.Models.AllInvestigationReport.AllInvestigationReportEventLatentFactor;

public class AllInvestigationReportEventLatentFactorModel
{
    public Guid InvestigationEventLatentFactorId { get; set; }
    public bool IsCommunication { get; set; }
    public bool IsOperating { get; set; }
    public bool IsManagement { get; set; }
    public bool IsEquipment { get; set; }
    public bool IsTraining { get; set; }
}
