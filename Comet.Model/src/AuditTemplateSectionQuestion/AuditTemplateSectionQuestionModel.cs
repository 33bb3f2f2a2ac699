/*
 * Describes one question in a template section, linked by AuditTemplateSectionId, with its name,
 * question text, compliance text, position and attached documents.
 */
using System.ComponentModel.DataAnnotations;
using Comet.Model.AuditTemplateSectionQuestionDocument;

namespace Comet.Model.AuditTemplateSectionQuestion;

public class AuditTemplateSectionQuestionModel
{
    public Guid AuditTemplateSectionQuestionId { get; set; }
    
    [Required]
    public Guid AuditTemplateSectionId { get; set; }

    /// <summary>
    /// Limited to 255 characters with a custom message; Question and Compliance have no length
    /// limit here.
    /// </summary>
    [Required]
    [StringLength(255, ErrorMessage = "This field cannot exceed 255 characters")]
    public string Name { get; set; }
    
    public string Question { get; set; }
    
    public string Compliance { get; set; }

    [Required]
    public int Order { get; set; }
    
    public bool Selected { get; set; }
    
    public List<AuditTemplateSectionQuestionDocumentModel> AuditTemplateSectionQuestionDocuments { get; set; } 
}
