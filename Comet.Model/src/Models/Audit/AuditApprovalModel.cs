/*
 * Holds the audit, the chosen approver and a comment for an approval, with custom messages for a
 * missing approver or comment.
 */
using System.ComponentModel.DataAnnotations;
using Comet.Common.Attributes;

namespace Comet.Model.Models.Audit;

public class AuditApprovalModel
{
    [Required]
    public Guid AuditId { get; set; }

    [RequiresNonEmptyGuid(ErrorMessage = "Please select an approver.")]
    public Guid ApproverUserId { get; set; }

    [Required(ErrorMessage = "Please ensure that you have provided a comment.")]
    public string Comments { get; set; }
}
