/*
 * Adds its own id and the required audit section question id to the shared attachment fields of
 * AttachmentModelBase.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Comet.Model.Models.Attachment;

namespace Comet.Model.AuditSectionQuestionAttachment
{
    public class AuditSectionQuestionAttachmentModel : AttachmentModelBase
    {
        public Guid AuditSectionQuestionAttachmentId { get; set; }
        [Required]
        public Guid AuditSectionQuestionId { get; set; }
    }
}
