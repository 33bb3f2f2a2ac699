using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.AuditSectionQuestion
{
    /// <summary>
    /// Input for adding a question to a section. Name, question text and compliance are all
    /// required, and the name is limited to 255 characters.
    /// </summary>
    public class AuditSectionQuestionCreateModel
    {
        [Required]
        public System.Guid AuditSectionId { get; set; }
        [Required]
        [StringLength(255)]
        public string Name { get; set; }
        [Required]
        public string Question { get; set; }
        [Required]
        public string Compliance { get; set; }
    }
}
