/*
 * Report copy of an audit section question whose findings can be split into nonconforming and
 * compliant groups by their ScoreNonConformance flag. DeepCopy lets AuditSectionReportModel filter
 * findings on a copy without changing the original question.
 */
using Comet.Model.AuditSectionQuestionAttachment;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.ScoringSet;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Comet.Model.AuditSectionQuestion
{
    public class AuditSectionQuestionReportModel
    {
        public AuditSectionQuestionReportModel DeepCopy()
        {
            // MemberwiseClone copies fields one level deep, so the lists, the TagIds array and the
            // strings stay shared with the original. Callers must assign new lists to the copy
            // instead of modifying the shared ones.
            var ret = (AuditSectionQuestionReportModel)this.MemberwiseClone();
            // The rebuilt Guid holds the same value as the original id.
            ret.AuditSectionQuestionId = new System.Guid(this.AuditSectionQuestionId.ToByteArray());
            return ret;
        }
        
        public Guid AuditSectionQuestionId { get; set; }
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
        public bool CreatedInAudit { get; set; }
        public string AuditSample { get; set; }
        public string Evidence { get; set; }
        public List<Guid> AuditCriteriaIds { get; set; }
        public Guid? ScoreId { get; set; }
        public Guid[] TagIds { get; set; }
        public List<AuditSectionQuestionAttachmentModel> AuditSectionQuestionAttachments { get; set; }
        public List<AuditSectionQuestionFindingModel> AuditSectionQuestionFindings { get; set; }
        public List<AuditSectionQuestionFindingModel> NCFindings
        {
            get
            {
                // A null or empty findings list yields a new empty list, never null; otherwise
                // every finding lands in exactly one of NCFindings and CompliantFindings.
                if (AuditSectionQuestionFindings?.Any() != true)
                    return new List<AuditSectionQuestionFindingModel>();

                return AuditSectionQuestionFindings?.Where(x => x.ScoreNonConformance)?.ToList();
            }
        }
        public List<AuditSectionQuestionFindingModel> CompliantFindings
        {
            get
            {
                if (AuditSectionQuestionFindings?.Any() != true)
                    return new List<AuditSectionQuestionFindingModel>();

                return AuditSectionQuestionFindings?.Where(x => !x.ScoreNonConformance)?.ToList();
            }
        }
        public Guid? InvestigationId { get; set; }
        public string InvestigationFormat { get; set; }
    }
}
