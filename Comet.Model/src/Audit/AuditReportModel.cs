/*
 * Holds one audit as read for reporting and display, and derives progress, status and flattened
 * collections from the sections it carries. Questions, findings, scores, documents and assured
 * actions are not stored. Each of these getters walks AuditSections (and AuditAttachments for
 * documents) on every read and returns a fresh list, so changing a returned list does not change
 * the model. Overdue feeds DisplayStatus, which in turn feeds StatusBadge, so a late audit shows
 * as overdue while Status itself stays as stored.
 */
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using Comet.Common.Constants;
using Comet.Common.Enums;
using Comet.Data.ViewModel.InvestigationReport;
using Comet.Model.AuditFunction;
using Comet.Model.AuditReferenceFile;
using Comet.Model.AuditSection;
using Comet.Model.AuditSectionQuestion;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.AuditVendor;
using Comet.Model.Models.AssuredAction;
using Comet.Model.Models.Attachment;
using Comet.Model.Models.AuditAttachment;
using Comet.Model.ScoringSet;

namespace Comet.Model.Audit;

public class AuditReportModel
{
    public Guid AuditId { get; set; }
    
    /// <summary>
    /// Nullable, so an unset value stays null and fails Required validation; the same holds for the
    /// other nullable required ids.
    /// </summary>
    [Required]
    public Guid? AuditTemplateId { get; set; }
    
    public bool AuditTemplateCanEdit { get; set; }

    [Required]
    public string Title { get; set; }

    [Required]
    public Guid? AuditTypeId { get; set; }

    [Required]
    public DateTime StartDate { get; set; }
    
    /// <summary>
    /// Uses the shared date format in the current UI culture, so the text can differ with the
    /// user's language.
    /// </summary>
    public string StartDateString => StartDate.ToString(FormatConstants.DateFormat, System.Globalization.CultureInfo.CurrentUICulture); 

    [Required]
    public DateTime EndDate { get; set; }
    
    public string EndDateString => EndDate.ToString(FormatConstants.DateFormat, System.Globalization.CultureInfo.CurrentUICulture); 
    
    public RecurrenceEnum.Recurrence Recurrence { get; set; }

    public DateTime? RecurrenceEndDate { get; set; }
    
    public AuditStatusEnum.Status Status { get; set; }
    
    /// <summary>
    /// Reports OverDue in place of the stored Status whenever Overdue holds; Status itself is left
    /// unchanged.
    /// </summary>
    public AuditStatusEnum.Status DisplayStatus => Overdue ? AuditStatusEnum.Status.OverDue : Status;
    
    /// <summary>
    /// Builds an inline HTML span whose background and text colours come from the enum's colour
    /// lookups for DisplayStatus, with the enum description as its text.
    /// </summary>
    public string StatusBadge => $"<span class=\"badge\"style=\"background-color: " +
                                 $"{AuditStatusEnum.GetColor((int)DisplayStatus)}; " +
                                 $"color: {AuditStatusEnum.GetTextColor((int)DisplayStatus)};\">" +
                                 $"{DisplayStatus.GetDescription()}</span>";
    
    /// <summary>
    /// True only while the audit is NotStarted and today's UTC date is past StartDate. For example,
    /// with StartDate at 00:00 on some day, the audit is not overdue that day but is from the next
    /// day on. Any other status is never overdue.
    /// </summary>
    public bool Overdue => ((DateTime.UtcNow.Date > StartDate) && Status == AuditStatusEnum.Status.NotStarted);

    [Required]
    public Guid? LocationId { get; set; }
    
    public string LocationName { get; set; }

    public string Auditees { get; set; }

    public string Objective { get; set; }

    public string Scope { get; set; }
    
    public string Summary { get; set; }

    [Required]
    public DateTime Created { get; set; }

    [Required]
    public Guid? UserId { get; set; }

    public string UserName { get; set; }

    [Required]
    public Guid? AuditFunctionId { get; set; }
    public AuditFunctionModel AuditFunction { get; set; }
    public string AuditFunctionName { get; set; }
    
    public Guid? AuditVendorId { get; set; }
    public AuditVendorModel AuditVendor { get; set; }
    public string AuditVendorName { get; set; }

    public List<AuditSectionModel> AuditSections { get; set; }
    public Guid[] AuditCriteriaIds { get; set; }
    public Guid AuditTemplateScoringSetId { get; set; }

    /// <summary>
    /// Sums the per-section counts; null sections give 0.
    /// </summary>
    public int TotalQuestions => AuditSections?.Sum(x => x.TotalQuestions) ?? 0;
    public int QuestionsAnswered => AuditSections?.Sum(x => x.QuestionsAnswered) ?? 0;
    /// <summary>
    /// The zero check stops an empty audit from dividing by zero and yields 0 instead. For example,
    /// 2 of 3 answered gives 66.67, which PercentCompleteString shows as 67 in the current
    /// culture's number format.
    /// </summary>
    public float PercentComplete => TotalQuestions == 0 ? 0 : ((float)QuestionsAnswered / TotalQuestions)*100;
    public string PercentCompleteString => PercentComplete.ToString("n0");
    /// <summary>
    /// With no sections both counts are 0, so an empty audit counts as all answered.
    /// </summary>
    public bool AllAnswered => TotalQuestions == QuestionsAnswered;

    /// <summary>
    /// The {1} placeholder is the range minimum, so the message reads "less than 1"; the default of
    /// 1 passes.
    /// </summary>
    [Range(1, int.MaxValue, ErrorMessage = "Value for Duration cannot be less than {1}.")]
    public int Duration { get; set; } = 1;

    public int TaskId { get; set; }
    
    public Guid? ParentId { get; set; }

    public List<ScoreModel> AuditTemplateFindingScoringSetScores { get; set; }

    /// <summary>
    /// Flattens questions across sections in section order, skipping sections whose question list
    /// is null or empty; a new empty list comes back when there are no sections.
    /// </summary>
    public List<AuditSectionQuestionModel> Questions => AuditSections is not {Count: > 0} ? new List<AuditSectionQuestionModel>() : AuditSections
        .Where(x => x.AuditSectionQuestions is {Count: > 0})
        .SelectMany(x => x.AuditSectionQuestions)
        .ToList();

    /// <summary>
    /// Takes the Score of each question whose ScoreId is set; questions without a score are left
    /// out.
    /// </summary>
    public List<ScoreModel> QuestionScores => Questions is not {Count: > 0} ? new List<ScoreModel>() : Questions
        .Where(x => x.ScoreId != null)
        .Select(x => x.Score)
        .ToList();

    /// <summary>
    /// Same flattening as Questions, applied to each section's findings.
    /// </summary>
    public List<AuditSectionQuestionFindingModel> Findings => AuditSections is not {Count: > 0} ? new List<AuditSectionQuestionFindingModel>() : AuditSections
        .Where(x => x.Findings is {Count: > 0})
        .SelectMany(x => x.Findings)
        .ToList();

    /// <summary>
    /// Takes the Score of each finding whose ScoreId is set.
    /// </summary>
    public List<ScoreModel> FindingScores => Findings is not {Count: > 0} ? new List<ScoreModel>() : Findings
        .Where(x => x.ScoreId != null)
        .Select(x => x.Score)
        .ToList();

    /// <summary>
    /// Keeps only findings flagged as a score non-conformance.
    /// </summary>
    public List<AuditSectionQuestionFindingModel> KeyFindings =>
        Findings is not {Count: > 0} ? new List<AuditSectionQuestionFindingModel>() : Findings.Where(x => x.ScoreNonConformance).ToList();

    /// <summary>
    /// Keeps only findings linked to an investigation.
    /// </summary>
    public List<AuditSectionQuestionFindingModel> InvestigationFindings =>
        Findings is not {Count: > 0}
            ? new List<AuditSectionQuestionFindingModel>()
            : Findings.Where(x => x.InvestigationId != null).ToList();

    /// <summary>
    /// Puts audit-level attachments first, then each section's documents in section order, skipping
    /// sections whose document list is null or empty.
    /// </summary>
    public List<AttachmentModelBase> Documents => AuditAttachments.Concat(AuditSections
        .Where(x => x.Documents?.Count > 0)
        .SelectMany(x => x.Documents))
        .ToList();
    
    public Guid? AuditTemplateAuditScoringSetId { get; set; }
    
    public Guid? AuditTemplateQuestionScoringSetId { get; set; }
    
    public Guid? ScoreId { get; set; }
    public ScoreModel Score { get; set; }
    public string ScoreName { get; set; }
    public string ScoreDescription { get; set; }
    public bool IsParent { get; set; }
    public string QuestionScoringSetName { get; set; }
    public string FindingScoringSetName { get; set; }
    public string Approver { get; set; }

    public List<AuditAttachmentModel> AuditAttachments { get; set; }

    /// <summary>
    /// Gathers the assured actions of every finding, in finding order.
    /// </summary>
    public List<AssuredActionModel> AssuredActions => Findings.SelectMany(f => f.AssuredActions).ToList();
    
    /// <summary>
    /// Initialised empty so these lists start non-null.
    /// </summary>
    public List<AuditReferenceFileModel> AuditTemplateAuditReferenceFiles { get; set; } = new List<AuditReferenceFileModel>();
    public List<ImagePrintModel> Images { get; set; } = new List<ImagePrintModel>();
}
