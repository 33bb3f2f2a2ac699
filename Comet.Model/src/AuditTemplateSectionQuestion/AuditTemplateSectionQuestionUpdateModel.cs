/*
 * Holds the fields sent to create or edit a template question: its section, name, text, compliance
 * text and order. The question's own id is not carried.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.AuditTemplateSectionQuestion;

public class AuditTemplateSectionQuestionUpdateModel
{
    [Required]
    public Guid AuditTemplateSectionId { get; set; }

    [Required]
    [StringLength(255)]
    public string Name { get; set; }
    
    public string Question { get; set; }
    
    public string Compliance { get; set; }

    [Required]
    public int Order { get; set; }
}
