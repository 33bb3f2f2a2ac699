/*
 * Code and root cause text that a root cause entry reads for display.
 */
namespace Comet.Model.Models.AllInvestigationReport.AllInvestigationReportRootMap;

public class AllInvestigationReportRootMapModel
{
    public string Code { get; set; }
    public string RootCause { get; set; }
}
