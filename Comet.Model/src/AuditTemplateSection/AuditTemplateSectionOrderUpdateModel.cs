/*
 * Carries just a section id and its new Order, for reordering sections without sending other
 * fields.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.AuditTemplateSection;

public class AuditTemplateSectionOrderUpdateModel
{
    [Required]
    public Guid AuditTemplateSectionId { get; set; }

    [Required]
    public int Order { get; set; }
}
