/*
 * Request to copy a template: the source key and the new name, both required for validation.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.AuditTemplate
{
    public class CloneTemplateModel
    {
        [Required]
        public Guid SourceId { get; set; }
        [Required(ErrorMessage = "Name is required")]
        public string Name { get; set; }

    }
}
