/*
 * Report entry of five independent flags marking which latent factor areas apply to one event data
 * item; any mix of them may be set.
 */
using System;

namespace Comet.Model.Models.AllInvestigationReport.AllInvestigationReportEventDataLatentFactor
{
    public class AllInvestigationReportEventDataLatentFactorModel
    {
        public Guid InvestigationEventDataLatentFactorId { get; set; }
        public bool IsCommunication { get; set; }
        public bool IsOperating { get; set; }
        public bool IsManagement { get; set; }
        public bool IsEquipment { get; set; }
        public bool IsTraining { get; set; }
    }
}
