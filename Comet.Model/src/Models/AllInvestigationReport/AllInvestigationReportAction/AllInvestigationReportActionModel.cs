/*
 * Report entry for one investigation action: its key and the action text.
 */
using System;

namespace Comet.Model.Models.AllInvestigationReport.AllInvestigationReportAction;

public class AllInvestigationReportActionModel
{
    public Guid InvestigationActionId { get; set; }
    public string Action { get; set; }
}
