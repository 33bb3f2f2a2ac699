/*
 * Input for an audit section's audit id, name and order; validation rejects an empty or whitespace
 * Name and any Name over 255 characters.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.AuditSection
{
    public class AuditSectionUpdateModel
    {
        [Required]
        public System.Guid AuditId { get; set; }
        [Required]
        [StringLength(255)]
        public string Name { get; set; }
        [Required]
        public int Order { get; set; }
    }
}
