/*
 * Holds the editable template fields sent when saving a template. Unlike the template model, it
 * carries no sections, reference files, Created or user fields.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.AuditTemplate;

public class AuditTemplateUpdateModel
{
    [Required]
    public string Name { get; set; }
    
    public Guid AuditTemplateId { get; set; }
    
    [Required]
    [StringLength(3)]
    public string InspectionType { get; set; }
    
    public bool CanEdit { get; set; }
    
    public Guid? ScoringSetId { get; set; }
    
    public Guid? FindingScoringSetId { get; set; }
    
    public Guid? QuestionScoringSetId { get; set; }
    
    public Guid? AuditScoringSetId { get; set; }
    
    public bool ApprovalRequired { get; set; }
    
    public bool Archvied { get; set; }
    
    public bool ReviewRequired { get; set; }
}
