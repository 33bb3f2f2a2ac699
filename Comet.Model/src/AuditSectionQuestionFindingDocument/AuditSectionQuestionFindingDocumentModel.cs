/*
 * Adds its own id and the required id of the owning finding to the shared attachment fields of
 * AttachmentModelBase.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Comet.Model.Models.Attachment;

namespace Comet.Model.AuditSectionQuestionFindingDocument
{
    public class AuditSectionQuestionFindingDocumentModel : AttachmentModelBase
    {
        public Guid AuditSectionQuestionFindingDocumentId { get; set; }
        [Required]
        public Guid AuditSectionQuestionFindingId { get; set; }
    }
}
