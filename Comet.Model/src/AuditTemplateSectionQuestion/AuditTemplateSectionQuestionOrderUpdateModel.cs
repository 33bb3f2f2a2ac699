/*
 * Carries a question id and its new Order, for reordering questions without sending other fields.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.AuditTemplateSectionQuestion;

public class AuditTemplateSectionQuestionOrderUpdateModel
{
    [Required]
    public Guid AuditTemplateSectionQuestionId { get; set; }

    [Required]
    public int Order { get; set; }
}
