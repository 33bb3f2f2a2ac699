/*
 * Describes a reference file or link attached to an audit template; name and type are required and
 * capped at 255 characters, while Hyperlink has no limit.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Comet.Model.Resources.ValidationMessages;

namespace Comet.Model.AuditReferenceFile
{
    public class AuditReferenceFileModel
    {
        public Guid AuditReferenceFileId { get; set; }
        [Required]
        public Guid AuditTemplateId { get; set; }
        [Required(ErrorMessage = "Name is required")]
        [StringLength(255)]
        public string Name { get; set; }
        [Required]
        [StringLength(255)]
        public string Type { get; set; }
        public string Hyperlink { get; set; }
        /// <summary>
        /// Required has no effect on a non-nullable DateTime, which always holds a value.
        /// </summary>
        [Required]
        public DateTime Created { get; set; }
    }
}
