/*
 * Holds the audits, findings and actions behind the assured statistics view and derives chart
 * series from them. Each chart property groups its source list again on every read, so a chart
 * always reflects the list's current contents. The matching list must be set before a chart is
 * read, because LINQ throws on a null source.
 */
using Comet.Common.Constants;
using Comet.Model.Action;

namespace Comet.Model.Report
{
    public class AssuredStatisticsDataModel
    {
        public List<AuditReportModel> Audits { get; set; }
        public List<FindingReportModel> Findings { get; set; }
        public List<ActionModel> Actions { get; set; }

        /// <summary>
        /// One entry per inspection type with its label, count and colour. For example, two audits
        /// of type A and one of type B give two entries with counts 2 and 1.
        /// </summary>
        public List<ReportChartModel> AuditsInspectionsChart =>
            this.Audits.GroupBy(i => i.AuditTemplateInspectionType).Select(
                s => new ReportChartModel(AuditInspectionChartConstant.GetDescription(s.Key),
                    s.Count(),AuditInspectionChartConstant.GetColor(s.Key))).ToList();

        /// <summary>
        /// Groups on the bool ScoreNonConformance, so this gives at most two entries, compliant and
        /// non-compliant.
        /// </summary>
        public List<ReportConformanceModel> ConformanceChart => this.Findings
            .GroupBy(x => x.ScoreNonConformance)
            .Select(s => new ReportConformanceModel(s.Key, s.Count())).ToList();

        /// <summary>
        /// Groups actions by DisplayStatus and maps each status to the text and colour from
        /// ActionStatusConstant.
        /// </summary>
        public List<ReportChartModel> ActionsChart => this.Actions
            .GroupBy(x => x.DisplayStatus)
            .Select(s => new ReportChartModel(ActionStatusConstant.GetDescription(s.Key), s.Count(), ActionStatusConstant.GetColor(s.Key))).ToList();

        public bool ResetChartFilters { get; set; }
    }
}
