/*
 * Report entry for one investigation target: its key and the target text.
 */
using System;

namespace Comet.Model.Models.AllInvestigationReport.AllInvestigationReportTarget;

public class AllInvestigationReportTargetModel
{
    public Guid InvestigationTargetId { get; set; }
    public string Target { get; set; }
}
