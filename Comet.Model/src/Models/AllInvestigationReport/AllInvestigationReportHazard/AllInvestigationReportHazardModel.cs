/*
 * Report entry for one hazard: its key and the hazard text.
 */
using System;

namespace Comet.Model.Models.AllInvestigationReport.AllInvestigationReportHazard;

public class AllInvestigationReportHazardModel
{
    public Guid InvestigationHazardId { get; set; }
    public string Hazard { get; set; }
}
