/*
 * A finding extended with report text: the finding type name and the category description from
 * IncidentTypeConstant.
 */
using Comet.Common.Constants;
using Comet.Model.AuditSectionQuestionFinding;

namespace Comet.Model.Report
{
    public class FindingReportModel : AuditSectionQuestionFindingModel
    {
        public string FindingTypeName { get; set; }
        public string CometCategory => IncidentTypeConstant.GetDescription(this.Category);

        /// <summary>
        /// Gives "Yes" exactly when an InvestigationId is present.
        /// </summary>
        public string HasInvestigation => this.InvestigationId.HasValue ? "Yes" : "No";
    }
}
