/*
 * A root cause row extended with its investigation's id, name and COMET factor for reporting.
 */
using Comet.Model.InvestigationRootCause;

namespace Comet.Model.Report
{
    public class InvestigationRootCauseReportModel : InvestigationRootCauseModel
    {
        public Guid InvestigationId { get; set; }
        public string InvestigationName { get; set; }

        public string CometFactor { get; set; }
    }
}
