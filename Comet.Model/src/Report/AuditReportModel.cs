/*
 * An audit extended with report fields: the function name, the inspection type code and its
 * description, and the actions gathered from all its findings.
 */
using Comet.Common.Constants;
using Comet.Model.Action;
using Comet.Model.Audit;

namespace Comet.Model.Report
{
    public class AuditReportModel : AuditModel
    {
        public string AuditFunctionName { get; set; }
        public string AuditTemplateInspectionType { get; set; }

        public string InspectionType => AuditInspectionChartConstant.GetDescription(this.AuditTemplateInspectionType);

        /// <summary>
        /// Flattens the findings' assured actions into a single list. Findings whose AssuredActions
        /// is null or empty are skipped, but Findings itself must be non-null. The list is rebuilt
        /// on each read.
        /// </summary>
        public List<ActionModel>? AuditActions =>
            this.Findings.Where(x => x.AssuredActions?.Any() == true).SelectMany(x => x.AssuredActions)
                .Select(x => x.ActionEntity).ToList();
    }
}
