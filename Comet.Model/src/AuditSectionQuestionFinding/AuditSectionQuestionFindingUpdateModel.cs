/*
 * Carries the editable fields of an audit section question finding; only Name is required,
 * Category is capped at three characters, and tags come as a List of ids rather than the array the
 * full model uses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.AuditSectionQuestionFinding
{
    public class AuditSectionQuestionFindingUpdateModel
    {
        public string AuditSample { get; set; }
        [Required]
        public string Name { get; set; }
        public string Evidence { get; set; }
        public string Description { get; set; }
        public Guid? ScoreId { get; set; }
        public Guid? FindingTypeId { get; set; }
        public Guid? AuditCriteriaId { get; set; }
        [StringLength(3)]
        public string Category { get; set; }
        public List<Guid> TagIds { get; set; }
        public Guid? InvestigationId { get; set; }
    }
}
