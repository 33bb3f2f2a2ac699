/*
 * Carries only the required name used when saving an audit type.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.AuditType;

public class AuditTypeUpdateModel
{
    [Required]
    public string Name { get; set; }
}
