/*
 * Report entry for a barrier with its reference and a status code; StatusDescription turns the
 * code into text through BarrierStatusConstant each time it is read.
 */
using System;
using Comet.Common.Constants;

namespace Comet.Model.Models.AllInvestigationReport.AllInvestigationReportBarrier;

public class AllInvestigationReportBarrierModel
{
    public Guid InvestigationBarrierId { get; set; }
    public string Barrier { get; set; }
    public string Reference { get; set; }
    public string Status { get; set; }
    public string StatusDescription => BarrierStatusConstant.GetDescription(this.Status);
}
