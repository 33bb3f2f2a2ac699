/*
 * Document record linked to an audit template section question, with a Hyperlink string that is
 * not marked Required; deriving from AttachmentModelBase lets it sit in lists typed by that base.
 */
using Comet.Model.Models.Attachment;
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.AuditTemplateSectionQuestionDocument
{
    public class AuditTemplateSectionQuestionDocumentModel : AttachmentModelBase
    {
        public Guid AuditTemplateSectionQuestionDocumentId { get; set; }
        [Required]
        public System.Guid AuditTemplateSectionQuestionId { get; set; }
        public string Hyperlink { get; set; }
    }
}
