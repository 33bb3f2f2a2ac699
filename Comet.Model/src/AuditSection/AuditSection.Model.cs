/*
 * Describes one audit section with its questions and recomputes progress and collections from them
 * on every read. Nothing is cached, so each getter walks AuditSectionQuestions again.
 * TotalQuestions and QuestionsAnswered feed PercentComplete, which feeds PercentCompleteString,
 * and Findings feeds Documents.
 */
using Comet.Model.AuditSectionQuestion;
using Comet.Model.AuditSectionQuestionAttachment;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.AuditSectionQuestionFindingDocument;
using Comet.Model.Models.Attachment;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Comet.Model.AuditSection
{
    public class AuditSectionModel
    {
        public Guid AuditSectionId { get; set; }
        [Required]
        public System.Guid AuditId { get; set; }
        [Required]
        [StringLength(255)]
        public string Name { get; set; }
        [Required]
        public int Order { get; set; }
        public bool Selected { get; set; }
        public List<AuditSectionQuestionModel> AuditSectionQuestions { get; set; }
        public int TotalQuestions
        {            
            get
            {
                // A null question list counts as zero instead of throwing.
                return AuditSectionQuestions?.Count ?? 0;
            }
        }

        public int QuestionsAnswered
        {
            get
            {
                return AuditSectionQuestions?.Where(x => x.Completed)?.Count() ?? 0;
            }
        }

        public float PercentComplete
        {
            get
            {
                // Zero questions gives 0 instead of dividing by zero; otherwise, for example, 3
                // answered of 4 gives 0.75 * 100 = 75.
                return TotalQuestions == 0 ? 0 : ((float)QuestionsAnswered / (float)TotalQuestions) * 100;
            }
        }

        public string PercentCompleteString
        {
            get
            {
                // The n0 format rounds to a whole number with the current culture's group
                // separators, so 66.67 becomes "67".
                return this.PercentComplete.ToString("n0");
            }
        }

        public List<AuditSectionQuestionFindingModel> Findings
        {
            get
            {
                // Questions whose findings list is null or empty are skipped, and the rest are
                // flattened into one list.
                return AuditSectionQuestions
                    .Where(x => x.AuditSectionQuestionFindings?.Any() == true)
                    .SelectMany(x => x.AuditSectionQuestionFindings)
                    .ToList();
            }
        }

        public List<AttachmentModelBase> Documents
        {
            get
            {
                List<AttachmentModelBase> documents = new List<AttachmentModelBase>();
                // Question attachments come first, then the documents of every finding; Concat
                // compiles only because both element types are assignable to AttachmentModelBase.
                documents = this.AuditSectionQuestions.Where(x => x.AuditSectionQuestionAttachments?.Count > 0)
                    .SelectMany(x => x.AuditSectionQuestionAttachments).Concat<AttachmentModelBase>(
                   this.Findings.Where(x => x.AuditSectionQuestionFindingDocuments?.Count > 0)
                    .SelectMany(x => x.AuditSectionQuestionFindingDocuments)
                   ).ToList();

                return documents;
            }
        }
    }
}
