/*
 * Text-only summary of one audit finding, gathering audit, question and auditor commentary details
 * as display strings with no keys or validation.
 */
namespace Comet.Model.Models.AuditSectionQuestionFinding;

public class FindingDetailsModel
{
    public string AuditTemplateName { get; set; }
    public string AuditReferenceNumber { get; set; }
    public string LeadAuditor { get; set; }
    public string FindingType { get; set; }
    public string FindingScoreName { get; set; }
    public string Question { get; set; }
    public string AuditSample { get; set; }
    public string AuditorsCommentary { get; set; }
    public string IssueIdentified { get; set; }
}
