/*
 * Carries a template name to check; validation requires it to be present.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.AuditTemplate;

public class CheckTemplateNameModel
{
    [Required]
    public string Name { get; set; }
}
