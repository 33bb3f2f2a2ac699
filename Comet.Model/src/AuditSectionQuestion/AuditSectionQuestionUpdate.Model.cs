/*
 * Input for editing an audit section question: its text, order, completion, sample, evidence,
 * criteria, score and tags. Only AuditSectionId, Name and Order carry Required.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.AuditSectionQuestion
{
    public class AuditSectionQuestionUpdateModel
    {
        [Required]
        public System.Guid AuditSectionId { get; set; }
        [Required]
        [StringLength(255)]
        public string Name { get; set; }
        public string Question { get; set; }
        public string Compliance { get; set; }
        [Required]
        public int Order { get; set; }
        public bool Completed { get; set; }
        public string AuditSample { get; set; }
        public string Evidence { get; set; }
        public List<Guid> AuditCriteriaIds { get; set; }
        public Guid? ScoreId { get; set; }
        public Guid[] TagIds { get; set; }
    }
}
