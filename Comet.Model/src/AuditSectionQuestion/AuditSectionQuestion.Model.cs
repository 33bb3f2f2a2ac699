/*
 * Represents one question within an audit section, with its answer text, scoring, criteria, tags,
 * attachments, findings and template question documents. Clone produces a new instance whose
 * properties match this one. It copies references, so the clone and the original share the same
 * lists, arrays and nested models.
 */
using Comet.Model.AuditSectionQuestionAttachment;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.AuditTemplateSectionQuestionDocument;
using Comet.Model.ScoringSet;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Comet.Model.AuditSectionQuestion
{
    public class AuditSectionQuestionModel
    {
        /// <summary>
        /// Copies every property of the class through an object initializer; a property added to
        /// the class but not listed here keeps its default value in the clone. Because only
        /// references are copied, adding a finding to the clone's AuditSectionQuestionFindings also
        /// adds it to the original's list, while assigning a new list to the clone leaves the
        /// original alone.
        /// </summary>
        public AuditSectionQuestionModel Clone()
        {
            var ret = new AuditSectionQuestionModel()
            {
                AuditSectionQuestionId = this.AuditSectionQuestionId,
                AuditSectionName = this.AuditSectionName,
                AuditSectionId = this.AuditSectionId,
                Name = this.Name,
                Question = this.Question,
                Compliance = this.Compliance,
                Order = this.Order,
                Completed = this.Completed,
                CreatedInAudit = this.CreatedInAudit,
                AuditSample = this.AuditSample,
                Evidence = this.Evidence,
                AuditCriteriaIds = this.AuditCriteriaIds,
                AuditTemplateSectionQuestionId = this.AuditTemplateSectionQuestionId,
                AuditTemplateSectionQuestion = this.AuditTemplateSectionQuestion,
                AuditCriteriaName = this.AuditCriteriaName,
                ScoreId = this.ScoreId,
                Score = this.Score,
                ScoreName = this.ScoreName,
                TagIds = this.TagIds,
                AuditSectionQuestionAttachments = this.AuditSectionQuestionAttachments,
                AuditSectionQuestionFindings = this.AuditSectionQuestionFindings,
                InvestigationId = this.InvestigationId,
                InvestigationFormat = this.InvestigationFormat,
                QuestionReferenceFiles = this.QuestionReferenceFiles
            };
            return ret;
        }
        public Guid AuditSectionQuestionId { get; set; }
        public string AuditSectionName { get; set; }
        [Required]
        public System.Guid AuditSectionId { get; set; }
        /// <summary>
        /// Required rejects null, empty and whitespace-only names, and StringLength rejects names
        /// longer than 255 characters.
        /// </summary>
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
        public Guid? AuditTemplateSectionQuestionId { get; set; }
        public Comet.Model.AuditTemplateSectionQuestion.AuditTemplateSectionQuestionModel AuditTemplateSectionQuestion { get; set; }
        public string AuditCriteriaName { get; set; }
        public Guid? ScoreId { get; set; }
        public ScoreModel Score { get; set; }
        public string ScoreName { get; set; }
        /// <summary>
        /// TagIds is an array, while the criteria ids are a List; Clone shares the same array
        /// instance with the copy.
        /// </summary>
        public Guid[] TagIds { get; set; }
        public List<AuditSectionQuestionAttachmentModel> AuditSectionQuestionAttachments { get; set; }
        public List<AuditSectionQuestionFindingModel> AuditSectionQuestionFindings { get; set; }
        public Guid? InvestigationId { get; set; }
        public string InvestigationFormat { get; set; }
        public List<AuditTemplateSectionQuestionDocumentModel> QuestionReferenceFiles { get; set; }
    }
}
