/*
 * Audit data model for forms and display: data annotations validate the input fields, plain
 * properties carry names for display, and the audit's sections feed the computed progress and
 * findings values. TotalQuestions, PercentComplete, AllAnswered and Findings are recomputed from
 * AuditSections on every read, so nothing goes stale when sections change. ApprovalRequired and
 * ReviewRequired are read from AuditTemplate and are false while it is null. ShowReview and
 * ApprovalEnabled both return false unless ShowApproval is true, so those three properties act as
 * a chain over the same ReviewAndApprovals list.
 */
using Comet.Common.Attributes;
using Comet.Common.Enums;
using Comet.Model.AuditFunction;
using Comet.Model.AuditSection;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.AuditTemplate;
using Comet.Model.AuditVendor;
using Comet.Model.Models.Audit;
using Comet.Model.Models.AuditAttachment;
using Comet.Model.Models.Review;
using Comet.Model.ScoringSet;
using Comet.Model.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.Json.Serialization;

namespace Comet.Model.Audit
{
    /// <summary>
    /// DisplayStatus and Status, used below, are not declared in this class and come from
    /// AuditModelBase.
    /// </summary>
    public class AuditModel : AuditModelBase
    {
        public Guid AuditId { get; set; }
        [RequiresNonEmptyGuid]
        [Display(Name = "Template")]
		public Guid AuditTemplateId { get; set; }
        public string AuditTemplateName { get; set; }
        public bool AuditTemplateCanEdit { get; set; }
        [Required]
        public string Title { get; set; }
        /// <summary>
        /// Nullable so that an unselected value stays null and fails [Required]; a plain Guid would
        /// default to Guid.Empty and always satisfy [Required].
        /// </summary>
        [Required]
		[Display(Name = "Assurance Type")]
		public Guid? AuditTypeId { get; set; }
        public RecurrenceEnum.Recurrence Recurrence { get; set; }
        public DateTime? RecurrenceEndDate { get; set; }

        /// <summary>
        /// Parents get no badge. For other audits, DisplayStatus is cast to int to look up the
        /// background and text colours, and the enum description becomes the badge text.
        /// </summary>
        public string StatusBadge =>
            IsParent ? string.Empty : $"<span class=\"badge\"" +
                "style=\"background-color: " +
                $"{AuditStatusEnum.GetColor((int)DisplayStatus)}; " +
                $"color: {AuditStatusEnum.GetTextColor((int)DisplayStatus)}; " +
                $"margin-right: 20px\">" +
                $"{EnumExtensions.GetDescription(DisplayStatus)}" +
                $"</span>";
        [Required(ErrorMessage = "The Location field is required.")]
        public Guid? LocationId { get; set; }
        public string LocationName { get; set; }
        public string Auditees { get; set; }
        public string Objective { get; set; }
        public string Scope { get; set; }
        public string Summary { get; set; }
        [Required]
        public DateTime Created { get; set; }
        [Required]
        [Display(Name = "Lead Auditor")]
        public Guid? UserId { get; set; }
        public string UserName { get; set; }
        [Required]
        [Display(Name = "Function")]
        public Guid? AuditFunctionId { get; set; }
        public AuditFunctionModel AuditFunction { get; set; }
        public string AuditFunctionName { get; set; }
        public Guid? AuditVendorId { get; set; }
        public AuditVendorModel AuditVendor { get; set; }
        public string AuditVendorName { get; set; }
        public List<AuditSectionModel> AuditSections { get; set; }
        /// <summary>
        /// Collection of audit criteria IDs.
        /// </summary>
        public Guid[] AuditCriteriaIds { get; set; }
        /// <summary>
        /// ScoringSet for the Criteria related to this Audit.
        /// </summary>
        public Guid AuditTemplateScoringSetId { get; set; }
        /// <summary>
        /// A null section list counts as zero questions rather than throwing.
        /// </summary>
        public int TotalQuestions => AuditSections?.Sum(x => x.TotalQuestions) ?? 0;
        public int QuestionsAnswered => AuditSections?.Sum(x => x.QuestionsAnswered) ?? 0;
        public float PercentComplete
        {
            get
            {
                // Guards against dividing by zero when there are no sections or no questions.
                if (TotalQuestions == 0)
                {
                    return 0;
                }

                // Example: 3 of 7 answered gives 42.857…, which PercentCompleteString shows as
                // "43".
                return (float)QuestionsAnswered / (float)TotalQuestions * 100.0f;
            }
        }

        /// <summary>
        /// Percent complete as string formatted rounded to 0 decimal places.
        /// </summary>
        public string PercentCompleteString => PercentComplete.ToString("n0");
        /// <summary>
        /// Also true when there are no questions at all, including when AuditSections is null,
        /// because 0 equals 0.
        /// </summary>
        public bool AllAnswered => TotalQuestions == QuestionsAnswered;
        /// <summary>
        /// Related Task unit ID.
        /// </summary>
        public int TaskId { get; set; }
        /// <summary>
        /// Parent scheduled audit ID.
        /// </summary>
        public Guid? ParentId { get; set; }
        /// <summary>
        /// Scores that apply to the Finding scoring set from the audit template.
        /// </summary>
        public List<ScoreModel> AuditTemplateFindingScoringSetScores { get; set; }
        /// <summary>
        /// Findings for all child Sections of this Audit.
        /// </summary>
        public List<AuditSectionQuestionFindingModel> Findings =>
            AuditSections?.Any() == true
                ? AuditSections
                    .Where(x => x.Findings?.Any() == true)
                    .SelectMany(x => x.Findings)
                    .ToList()
                : new List<AuditSectionQuestionFindingModel>();
        /// <summary>
        /// AuditTemplate.AuditScoringSet.
        /// </summary>
        public Guid? AuditTemplateAuditScoringSetId { get; set; }

        /// <summary>
        /// AuditTemplate.QuestionScoringSet.
        /// </summary>
        public Guid? AuditTemplateQuestionScoringSetId { get; set; }
        /// <summary>
        /// Score from a finding average, parent aggregates.
        /// </summary>
        public Guid? ScoreId { get; set; }
        public ScoreModel Score { get; set; }
        public bool IsParent { get; set; }
        public DateTime MinimumRecurrenceDate { get; set; }
        public string ReferenceNo { get; set; }
        /// <summary>
        /// A plain Guid, so an unset value is Guid.Empty rather than null.
        /// </summary>
        [RequiresNonEmptyGuid]
        [Display(Name = "Responsible Person")]
        public Guid ResponsiblePersonId { get; set; }
        public AuditTemplateModel AuditTemplate { get; set; }
        /// <summary>
        /// False while AuditTemplate is not loaded.
        /// </summary>
        public bool ApprovalRequired => AuditTemplate?.ApprovalRequired ?? false;
        public Guid? ApproverUserId { get; set; }
        public bool Archived { get; set; }
        public bool IsDeleted { get; set; }
        public bool CanDeleteRestore { get; set; }
        /// <summary>
        /// Review required setting.
        /// </summary>
        public bool ReviewRequired => AuditTemplate?.ReviewRequired ?? false;
        /// <summary>
        /// Child reviews.
        /// </summary>
        public List<EntityReviewModel<AuditModel>> ReviewAndApprovals { get; set; }
        /// <summary>
        /// Visible on UI.
        /// </summary>
        public bool ShowApproval => Status == AuditStatusEnum.Status.Closed || !ApprovalRequired
            ? ReviewAndApprovals?.Where(ir =>
            ir.Review.Deleted == false).Any() == true
            : true;
        /// <summary>
        /// Visible on UI.
        /// </summary>
        public bool ShowReview => ShowApproval
            ? !ReviewRequired
                ? ReviewAndApprovals?
                    .Where(cr => cr.Review.Deleted == false &&
                        !cr.Review.IsApproval &&
                        !cr.Review.Closed)
                        .Any() == true
                : true
            : false;

        /// <summary>
        /// Same shape as ShowReview. When approval is not required, this is true if any entry is
        /// unclosed, and deleted entries count too. Unlike ShowApproval, the list is not
        /// null-checked here.
        /// </summary>
        public bool ApprovalEnabled =>
            ShowApproval
                ? !ApprovalRequired
                    ? ReviewAndApprovals
                        .Any(x =>
                            !x
                            .Review
                            .Closed)
                    : true
                : false;
        /// <summary>
        /// Collection of reference files assigned to this Audit's AuditTemplate model.
        /// </summary>
        public List<Comet.Model.AuditReferenceFile.AuditReferenceFileModel> AuditTemplateAuditReferenceFiles { get; set; } = new List<Comet.Model.AuditReferenceFile.AuditReferenceFileModel>();
        /// <summary>
        /// The default of 1 lets a new model pass this range check without user input.
        /// </summary>
        [Range(1, int.MaxValue, ErrorMessage = "Value for Duration cannot be less than {1}.")]
        // minimum duration for this audit is 1.
        public int PlannedDuration { get; set; } = 1;
        public List<AuditAttachmentModel> AuditAttachments { get; set; }
        /// <summary>
        /// Starts with one Guid.Empty entry, so the list is never null and holds one element before
        /// any team member is chosen. [JsonIgnore] keeps it out of System.Text.Json output.
        /// </summary>
        [RequiresAtLeastOne]
        [Display(Name = "Audit Team")]
        [JsonIgnore]
        public List<Guid> AuditTeam { get; set; } = new List<Guid> { Guid.Empty };
    }
}
