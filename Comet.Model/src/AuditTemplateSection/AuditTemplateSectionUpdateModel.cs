/*
 * Holds the fields sent to create or rename a section; the section's own id is not part of the
 * model.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.AuditTemplateSection;

public class AuditTemplateSectionUpdateModel
{
    [Required]
    public Guid AuditTemplateId { get; set; }
    
    [Required]
    [StringLength(255)]
    public string Name { get; set; }

    [Required]
    public int Order { get; set; }
}
