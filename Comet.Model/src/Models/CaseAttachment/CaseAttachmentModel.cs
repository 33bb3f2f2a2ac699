/*
 * Attachment fields from AttachmentModelBase, tied to a case by a required CaseId.
 */
using System.ComponentModel.DataAnnotations;
using Comet.Model.Models.Attachment;

namespace Comet.Model.Models.CaseAttachment
{
    public class CaseAttachmentModel : AttachmentModelBase
    {
        public Guid CaseAttachmentId { get; set; }
        [Required]
        public Guid CaseId { get; set; }
    }
}
