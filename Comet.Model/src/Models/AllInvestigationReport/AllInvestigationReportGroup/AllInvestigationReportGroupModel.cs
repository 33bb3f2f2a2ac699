/*
 * Group name shown beside a user in the investigation report.
 */
namespace Comet.Model.Models.AllInvestigationReport.AllInvestigationReportGroup;

public class AllInvestigationReportGroupModel
{
    public string Name { get; set; }
}
