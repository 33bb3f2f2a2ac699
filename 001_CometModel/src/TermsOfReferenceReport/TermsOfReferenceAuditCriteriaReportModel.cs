using Comet.Model.Audit;
using Comet.Model.AuditType;
using Comet.Model.CMS;
using Comet.Model.Master;
using Comet.Model.Resources.ValidationMessages;
using Comet.Model.TermsOfReferenceCriteria;
using Comet.Model.TermsOfReferenceFile;
using Comet.Model.TermsOfReferenceTeamMember;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.TermsOfReferenceReport
{
    /// <summary>
    /// One audit criterion name listed on the report.
    /// </summary>
    public class TermsOfReferenceAuditCriteriaReportModel
    {
        public string Name { get; set; }
    }
}
