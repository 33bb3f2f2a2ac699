/*
 * Describes one section of an audit template, tied to its template by AuditTemplateId and placed
 * by Order, with the questions it contains.
 */
using System.ComponentModel.DataAnnotations;
using Comet.Model.AuditTemplateSectionQuestion;

namespace Comet.Model.AuditTemplateSection;

public class AuditTemplateSectionModel
{
    public Guid AuditTemplateSectionId { get; set; }
    
    [Required]
    public Guid AuditTemplateId { get; set; }

    [Required]
    [StringLength(255)]
    public string Name { get; set; }

    [Required]
    public int Order { get; set; }

    public bool Selected { get; set; }

    public List<AuditTemplateSectionQuestionModel> AuditTemplateSectionQuestions { get; set; } 
}
