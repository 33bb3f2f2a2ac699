/*
 * Holds the name of one audit team member listed in a terms of reference report.
 */
using Comet.Model.Audit;
using Comet.Model.AuditType;
using Comet.Model.Resources.ValidationMessages;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.TermsOfReferenceReport
{
    public class TermsOfReferenceAuditTeamMemberReportModel
    {
        public string Name { get; set; }
    }
}
