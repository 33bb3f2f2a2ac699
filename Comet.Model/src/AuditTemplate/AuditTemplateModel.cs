/*
 * Describes an audit template: its name, its inspection type code, the scoring sets it uses and
 * its sections, along with flags for editing, approval, review, archiving and deletion.
 */
using System.ComponentModel.DataAnnotations;
using Comet.Model.AuditReferenceFile;
using Comet.Model.AuditTemplateSection;

namespace Comet.Model.AuditTemplate;

public class AuditTemplateModel
{
    public Guid AuditTemplateId { get; set; }

    [Required(ErrorMessage = "Name is a required field.")]
    public string Name { get; set; }
    
    [Required(ErrorMessage = "Type is a required field.")]
    [StringLength(3)]
    public string InspectionType { get; set; }
    
    public bool CanEdit { get; set; }

    [Required]
    public DateTime Created { get; set; }
    /// <summary>
    /// Read-only nullable copy of Created.
    /// </summary>
    public DateTime? CreatedGrid => Created;

    public Guid UserId { get; set; }
    public string UserName { get; set; }
    public bool Deleted { get; set; }

    public List<AuditTemplateSectionModel> AuditTemplateSections { get; set; }

    /// <summary>
    /// Only the finding scoring set is required; the question and audit scoring sets may stay null.
    /// </summary>
    [Required(ErrorMessage = "A finding scoring set is required.")]
    public Guid? FindingScoringSetId { get; set; }
    
    public Guid? QuestionScoringSetId { get; set; }
    
    public Guid? AuditScoringSetId { get; set; }
    
    public bool ApprovalRequired { get; set; }
    
    public bool Archived { get; set; }
    
    public bool ReviewRequired { get; set; }
    
    public List<AuditReferenceFileModel> AuditReferenceFiles { get; set; } = new List<AuditReferenceFileModel>();
}
