/*
 * Report entry for one investigation change: key, category, the change itself and a description.
 */
using System;

namespace Comet.Model.Models.AllInvestigationReport.AllInvestigationReportChange;

public class AllInvestigationReportChangeModel
{
    public Guid InvestigationChangeId { get; set; }
    public string Category { get; set; }
    public string Change { get; set; }
    public string Description { get; set; }

}
