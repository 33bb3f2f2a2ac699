/*
 * Holds investigations and their root causes and derives chart series for the report from them.
 * Root cause codes are sorted into the five categories by prefix, checking C, OE, M, E and T. The
 * grouping chart and the colour helper use the same prefixes and the same five colours, so a root
 * cause bar shares the colour of its category.
 */
using Comet.Common.Constants;
using Comet.Model.Investigation;

namespace Comet.Model.Report;

public class ReportDataModel
{
    public List<InvestigationModel> Investigations { get; set; }
    public List<InvestigationRootCauseReportModel> InvestigationRootCauses { get; set; }
    public List<ReportChartModel> InvestigationsByIncidentType { get; set; }

    /// <summary>
    /// Returns an empty list when there are no root causes. Otherwise it always returns five
    /// entries in a fixed order, even when some counts are zero.
    /// </summary>
    public List<ReportChartModel> InvestigationsByRootCauseCategory
    {
        get
        {
            var chartList = new List<ReportChartModel>();
            if (InvestigationRootCauses != null && InvestigationRootCauses.Any())
            {
                // Counts by prefix, and a code matching no prefix is counted nowhere. For "C1",
                // "C2" and "OE3" the counts are Communication 2, Operating Environment 1 and the
                // rest 0, since "OE3" does not start with "E". Each RootCause must be non-null for
                // StartsWith to run.
                var commCount = this.InvestigationRootCauses.Count(r => r.RootCause.StartsWith("C"));
                var opEnvCount = this.InvestigationRootCauses.Count(r => r.RootCause.StartsWith("OE"));
                var managementCount = this.InvestigationRootCauses.Count(r => r.RootCause.StartsWith("M"));
                var equipmentCount = this.InvestigationRootCauses.Count(r => r.RootCause.StartsWith("E"));
                var trainingCount = this.InvestigationRootCauses.Count(r => r.RootCause.StartsWith("T"));
                
                chartList.Add(new ReportChartModel("Communication", commCount, "#00AEC3"));
                chartList.Add(new ReportChartModel("Operating Environment", opEnvCount, "#4B8349"));
                chartList.Add(new ReportChartModel("Management", managementCount, "#AAAD00"));
                chartList.Add(new ReportChartModel("Equipment", equipmentCount, "#00627D"));
                chartList.Add(new ReportChartModel("Training", trainingCount, "#1E3A5E"));
            }
            return chartList;
        }
    }

    /// <summary>
    /// Returns null, not an empty list, when there are no root causes. InvestigationRootCauses
    /// itself must be non-null. Root causes are grouped by exact code, each with its count, its
    /// category colour and an empty description.
    /// </summary>
    public List<ReportChartModel> InvestigationsByRootCause =>
        !this.InvestigationRootCauses.Any() ? null : this.InvestigationRootCauses
            .GroupBy(c => new { c.RootCause })
            .Select(c => new ReportChartModel(c.Key.RootCause, c.Count(),
                RootCauseColour(c.Key.RootCause), "")).ToList();

    public List<ReportChartModel> InvestigationsByRootCauseTop { get; set; }

    /// <summary>
    /// Maps a code's prefix to the same colour the category chart uses. A code with no known prefix
    /// gets an empty string.
    /// </summary>
    private string RootCauseColour(string rootCause)
    {
        if (rootCause.StartsWith("C"))
        {
            return "#00AEC3";
        }

        if (rootCause.StartsWith("OE"))
        {
            return "#4B8349";
        }

        if (rootCause.StartsWith("M"))
        {
            return "#AAAD00";
        }

        if (rootCause.StartsWith("E"))
        {
            return "#00627D";
        }

        if (rootCause.StartsWith("T"))
        {
            return "#1E3A5E";
        }

        return string.Empty;
    }

    /// <summary>
    /// Takes the count of the first entry as it stands, or 0 when the list is null or empty. It is
    /// the largest count only if the list was filled in descending order.
    /// </summary>
    public int HighestNumber => this.InvestigationsByRootCauseTop == null || !this.InvestigationsByRootCauseTop.Any() ? 0 : InvestigationsByRootCauseTop.First().Count;
}
