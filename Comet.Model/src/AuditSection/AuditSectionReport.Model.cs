/*
 * Report view of an audit section that splits its questions by finding outcome and computes the
 * same progress figures as AuditSectionModel. NCAuditSectionQuestions and
 * CompliantAuditSectionQuestions each work on copies of the questions, so the original
 * AuditSectionQuestions and their findings lists stay unchanged, and the two getters can be read
 * in either order. Documents collects only finding documents, reached through Findings.
 */
using Comet.Model.AuditSectionQuestion;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.AuditSectionQuestionFindingDocument;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Comet.Model.AuditSection
{
    public class AuditSectionReportModel
    {
        public System.Guid AuditSectionId { get; set; }
        [Required]
        public System.Guid AuditId { get; set; }
        [Required]
        [StringLength(255)]
        public string Name { get; set; }
        [Required]
        public int Order { get; set; }
        public bool Selected { get; set; }
        public List<AuditSectionQuestionReportModel> AuditSectionQuestions { get; set; }

        public List<AuditSectionQuestionReportModel> NCAuditSectionQuestions
        {
            get
            {
                // Keeps questions with at least one finding whose ScoreNonConformance is true,
                // then copies each one. The copy matters because the loop below replaces the
                // findings list, and doing that on the originals would strip the compliant
                // findings that CompliantAuditSectionQuestions reads.
                var results = this.AuditSectionQuestions.Where(x => x.AuditSectionQuestionFindings.Any(c => c.ScoreNonConformance)).ToList().ConvertAll(x =>
                {
                    return x = x.DeepCopy();
                });


                foreach (var r in results)
                {
                    // Assigns a new filtered list to the copy instead of editing the shared list.
                    // A question with findings [nonconforming, compliant] appears here with only
                    // the first, and in CompliantAuditSectionQuestions with only the second.
                    r.AuditSectionQuestionFindings = r.AuditSectionQuestionFindings.Where(x => x.ScoreNonConformance).ToList();
                }

                return results;
            }
        }

        public List<AuditSectionQuestionReportModel> CompliantAuditSectionQuestions
        {
            get
            {
                var results = this.AuditSectionQuestions.Where(x => x.AuditSectionQuestionFindings.Any(c => !c.ScoreNonConformance)).ToList().ConvertAll(x =>
                {
                    return x = x.DeepCopy();
                });

                foreach (var r in results)
                {
                    r.AuditSectionQuestionFindings = r.AuditSectionQuestionFindings.Where(x => !x.ScoreNonConformance).ToList();
                }

                return results;
            }
        }

        public int TotalQuestions
        {
            get
            {
                return this.AuditSectionQuestions?.Count ?? 0;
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

                // Same rule as the editable model: no questions gives 0, otherwise answered /
                // total * 100.
                return TotalQuestions == 0 ? 0 : ((float)QuestionsAnswered / (float)TotalQuestions) * 100;
            }
        }

        public string PercentCompleteString
        {
            get
            {
                if (this.PercentComplete.Equals(float.NaN))
                    return "100";

                return PercentComplete.ToString("n0");
            }
        }

        public List<AuditSectionQuestionFindingModel> Findings
        {
            get
            {
                return AuditSectionQuestions
                    .Where(x => x.AuditSectionQuestionFindings?.Any() == true)
                    .SelectMany(x => x.AuditSectionQuestionFindings)
                    .ToList();
            }
        }

        public List<AuditSectionQuestionFindingDocumentModel> Documents
        {
            get
            {
                // Unlike AuditSectionModel.Documents, this leaves out question attachments.
                return this.Findings.Where(x => x.AuditSectionQuestionFindingDocuments?.Any() == true)
                    .SelectMany(x => x.AuditSectionQuestionFindingDocuments)
                    .ToList();
            }
        }
    }
}
