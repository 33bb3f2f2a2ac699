/*
 * Input for recording a finding against an audit section question; it has no validation
 * attributes, and ScoreId and FindingTypeId may be left null.
 */
using System;
using System.Collections.Generic;

namespace Comet.Model.AuditSectionQuestionFinding
{
    public class AuditSectionQuestionFindingCreateModel
    {
        public Guid AuditSectionQuestionId { get; set; }
        public string AuditSample { get; set; }
        public string Name { get; set; }
        public string Evidence { get; set; }
        public string Description { get; set; }
        public Guid? ScoreId { get; set; }
        public Guid? FindingTypeId { get; set; }
        public List<Guid> TagIds { get; set; }
    }
}
