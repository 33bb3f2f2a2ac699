/*
 * Attachment tied to an audit; AuditId is required on top of the base attachment validation.
 */
using Comet.Model.Models.Attachment;
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.AuditAttachment
{
    public class AuditAttachmentModel : AttachmentModelBase
    {
        public Guid AuditAttachmentId { get; set; }

        [Required]
        public Guid AuditId { get; set; }
    }
}
