/*
 * Represents a finding recorded against an audit section question, with its score, finding type,
 * tags, question text, documents, notes, assured actions and linked investigation. Several links
 * are held both as an id and as a loaded object or flattened name, such as ScoreId with Score and
 * ScoreName. Derived members report whether notes exist, how many assured actions there are and
 * which analysis label applies, and Clone copies the finding under a fresh creation time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Comet.Model.AuditFindingType;
using Comet.Model.AuditSectionQuestionFindingDocument;
using Comet.Model.Investigation;
using Comet.Model.ScoringSet;

namespace Comet.Model.AuditSectionQuestionFinding
{
    public class AuditSectionQuestionFindingModel
    {
        public Guid AuditSectionQuestionFindingId { get; set; }
        public Guid AuditSectionQuestionId { get; set; }
        public string AuditSample { get; set; }
        [Required(ErrorMessage = "Finding Name is required")]
        public string Name { get; set; }
        public string Evidence { get; set; }
        [Required(ErrorMessage = "Issue Identified is required")]
        public string Description { get; set; }
        public Guid? ScoreId { get; set; }
        public ScoreModel Score { get; set; }
        public string ScoreName { get; set; }
        public string ScoreColour { get; set; }
        public bool ScoreNonConformance { get; set; }
        public Guid? FindingTypeId { get; set; }
        public AuditFindingTypeModel FindingType { get; set; }
        public string FindingTypeName { get; set; }
        public Guid? AuditCriteriaId { get; set; }
        /// <summary>
        /// When validated, Category may be at most three characters.
        /// </summary>
        [StringLength(3)]
        public string Category { get; set; }
        public DateTime Created { get; set; }
        public Guid[] TagIds { get; set; }
        public Guid? InvestigationCometFactorId { get; set; }
        public string QuestionName { get; set; }
        public string QuestionDescription { get; set; }
        public string QuestionEvidence { get; set; }
        public List<AuditSectionQuestionFindingDocumentModel> AuditSectionQuestionFindingDocuments { get; set; }

        public List<AuditFindingNote.AuditFindingNoteModel> AuditFindingNotes { get; set; }
        /// <summary>
        /// True only when the list is set and holds at least one note; a null list gives false.
        /// </summary>
        public bool HasNotes => AuditFindingNotes?.Any() == true;

        public List<Models.AssuredAction.AssuredActionModel> AssuredActions { get; set; }
        /// <summary>
        /// Gives zero for a null or empty list, otherwise the list's count.
        /// </summary>
        public int AssuredActionsCount => AssuredActions?.Any() == true ? AssuredActions.Count : 0;

        public Guid? InvestigationId { get; set; }
        public InvestigationModel Investigation { get; set; }

        public bool InvestigationIsComet60 { get; set; }

        /// <summary>
        /// Picks the label from the InvestigationIsComet60 flag: true gives COMET Lite, false gives
        /// COMET.
        /// </summary>
        public string AnalysisType => InvestigationIsComet60 ? "COMET Lite" : "COMET";

        /// <summary>
        /// Copies every property except Created, which gets the current UTC time; the lists, the
        /// tag array and the Score, FindingType and Investigation objects are shared by reference,
        /// so changing their contents through the copy also changes the source.
        /// </summary>
        public AuditSectionQuestionFindingModel Clone()
        {
            return new AuditSectionQuestionFindingModel()
            {
                AuditSectionQuestionFindingId = AuditSectionQuestionFindingId,
                AuditSectionQuestionId = AuditSectionQuestionId,
                AuditSample = AuditSample,
                Name = Name,
                Evidence = Evidence,
                Description = Description,
                ScoreId = ScoreId,
                Score = Score,
                ScoreName = ScoreName,
                ScoreColour = ScoreColour,
                ScoreNonConformance = ScoreNonConformance,
                FindingTypeId = FindingTypeId,
                FindingType = FindingType,
                FindingTypeName = FindingTypeName,
                AuditCriteriaId = AuditCriteriaId,
                Category = Category,
                Created = DateTime.UtcNow,
                TagIds = TagIds,
                InvestigationCometFactorId = InvestigationCometFactorId,
                QuestionName = QuestionName,
                QuestionDescription = QuestionDescription,
                QuestionEvidence = QuestionEvidence,
                AuditSectionQuestionFindingDocuments = AuditSectionQuestionFindingDocuments,
                AuditFindingNotes = AuditFindingNotes,
                AssuredActions = AssuredActions,
                InvestigationId = InvestigationId,
                Investigation = Investigation,
                InvestigationIsComet60 = InvestigationIsComet60,
            };
        }
    }
}
