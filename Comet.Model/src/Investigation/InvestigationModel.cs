/*
 * Holds one investigation as the rest of the program sees it. It keeps the stored fields, the
 * attached collections (barriers, changes, factors, documents, events, users, comments, tasks,
 * reviews, audit logs, findings) and display-only properties computed from those fields. Data
 * annotations on the editable fields drive validation and field labels through the
 * ValidationMessages resources. The derived properties read Type, Format, Status, the dates,
 * AuditId, CaseId and InvestigationReviews on every access and store nothing. Changing a source
 * field changes them at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Comet.Common.Constants;
using Comet.Model.AuditLog;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.Category;
using Comet.Model.InvestigationBarrier;
using Comet.Model.InvestigationChange;
using Comet.Model.InvestigationComment;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.InvestigationDocument;
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationUser;
using Comet.Model.Models.Review;
using Comet.Model.Resources.ValidationMessages;
using System.ComponentModel.DataAnnotations;
using Comet.Model.InvestigationTask;

namespace Comet.Model.Investigation
{
    public class InvestigationModel
    {
        [Key]
        public Guid InvestigationId { get; set; }
        /// <summary>
        /// Takes the first seven characters of the GUID's standard hyphenated text, which all fall
        /// before the first hyphen, and upper-cases them. A GUID starting "3f2a9c1e-" shows as
        /// "3F2A9C1".
        /// </summary>
        public string DisplayId => InvestigationId.ToString()[..7].ToUpper();
        public Guid? UserId { get; set; }
        public string UserName { get; set; }
        public Guid? InvestigationFileId { get; set; }
        public string ImportId { get; set; }

        [Display(Name = "Location", ResourceType = typeof(ValidationMessages))]
        [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
        public Guid? LocationId { get; set; }
        public string LocationRegionName { get; set; }
        public string LocationName { get; set; } 
        public string LocationPath { get; set; }

        [Display(Name = "Name", ResourceType = typeof(ValidationMessages))]
        [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
        [StringLength(255, ErrorMessageResourceName = nameof(ValidationMessages.StringLengthError), ErrorMessageResourceType = typeof(ValidationMessages))]
        public string Name { get; set; }

        [Display(Name = "Type", ResourceType = typeof(ValidationMessages))]
        [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
        public string Type { get; set; }
        /// <summary>
        /// Only Type "QUA" picks the "Control Measure" key, compared case-sensitively. Any other
        /// value, null included, picks "Barrier". The chosen key is then passed to
        /// BarrierNameConstant.GetDescription.
        /// </summary>
        public string BarrierControlType =>
            BarrierNameConstant.GetDescription(Type != "QUA"
                ? "Barrier"
                : "Control Measure");
        public string BarrierButtonLabel =>
            BarrierNameConstant.GetDescription(Type != "QUA"
                ? "Barriers"
                : "Control Measures");
        /// <summary>
        /// Uses the same QUA test but skips GetDescription, producing "barrier" or
        /// "control-measure" by lower-casing and turning spaces into hyphens.
        /// </summary>
        public string BarrierIconName => ((Type != "QUA")
            ? "Barrier"
            : "Control Measure").ToLower().Replace(" ", "-");

        [Display(Name = "SIDType", ResourceType = typeof(ValidationMessages))]
        [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
        [StringLength(3, ErrorMessageResourceName = nameof(ValidationMessages.StringLengthError), ErrorMessageResourceType = typeof(ValidationMessages))]
        public string SIDType { get; set; }
        /// <summary>
        /// Derived from the three-character SIDType code on each read.
        /// </summary>
        public string SIDTypeDescription => SIDTypeConstant.GetDescription(SIDType);

        [Display(Name = "Format", ResourceType = typeof(ValidationMessages))]
        [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
        [StringLength(3, ErrorMessageResourceName = nameof(ValidationMessages.StringLengthError), ErrorMessageResourceType = typeof(ValidationMessages))]
        public string Format { get; set; }

        public string FormatDescription => InvestigationFormatConstant.GetDescription(Format);

        /// <summary>
        /// Exact, case-sensitive match on the format code "C60".
        /// </summary>
        public bool IsComet60 => Format == "C60";

        public string TypeDescription => IncidentTypeConstant.GetDescription(Type);

        /// <summary>
        /// Two conditions close the investigation: a status code of exactly "CLS", or
        /// IsInvestigator being false. A non-investigator therefore gets true whatever the status.
        /// </summary>
        public bool IsClosed => Status == "CLS" || !IsInvestigator;

        public bool IsInvestigator { get; set; }

        [Display(Name = "Status", ResourceType = typeof(ValidationMessages))]
        [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
        [StringLength(3, ErrorMessageResourceName = nameof(ValidationMessages.StringLengthError), ErrorMessageResourceType = typeof(ValidationMessages))]
        public string Status { get; set; }

        /// <summary>
        /// The empty setter throws away any assigned value, so the getter always reflects the
        /// current Status code.
        /// </summary>
        public string StatusDescription
        {
            get => StatusConstant.GetDescription(Status);
            set { }
        }

        [Display(Name = "IncidentDate", ResourceType = typeof(ValidationMessages))]
        [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
        public DateTime IncidentDate { get; set; }

        [Display(Name = "InvestigationDate", ResourceType = typeof(ValidationMessages))]
        [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
        public DateTime InvestigationDate { get; set; }

        /// <summary>
        /// Two-digit day, abbreviated month name and four-digit year, with the month name taken
        /// from the current culture.
        /// </summary>
        public string InvestigationDateString => InvestigationDate.ToString("dd-MMM-yyyy");

        public DateTime? TargetDate { get; set; }

        /// <summary>
        /// A null TargetDate yields an empty string rather than null.
        /// </summary>
        public string TargetDateString => TargetDate == null ? string.Empty : ((DateTime)TargetDate).ToString("dd-MMM-yyyy");
        public DateTime? CompletionDate { get; set; }

        public List<EntityReviewModel<InvestigationModel>> InvestigationReviews { get; set; }

        public string Summary { get; set; }
        public string Issues { get; set; }
        public string AuditComments { get; set; }

        [Display(Name = "Locked", ResourceType = typeof(ValidationMessages))]
        [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
        public bool Locked { get; set; }

        [Display(Name = "Private", ResourceType = typeof(ValidationMessages))]
        [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
        public bool Private { get; set; }

        [Display(Name = "Modified", ResourceType = typeof(ValidationMessages))]
        [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
        public DateTime Modified { get; set; }

        [Display(Name = "Created", ResourceType = typeof(ValidationMessages))]
        [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
        public DateTime Created { get; set; }
        public List<InvestigationBarrierModel> InvestigationBarriers { get; set; }
        public List<InvestigationChangeModel> InvestigationChanges { get; set; }
        public List<InvestigationCometFactorModel> InvestigationCometFactors { get; set; }
        /// <summary>
        /// Kept as a list separate from InvestigationCometFactors, although both hold the same
        /// model type.
        /// </summary>
        public List<InvestigationCometFactorModel> InvestigationOptedOutCometFactors { get; set; }
        public List<InvestigationDocumentModel> InvestigationDocuments { get; set; }
        public List<InvestigationEventModel> InvestigationEvents { get; set; }
        public List<InvestigationUserModel> InvestigationUsers { get; set; }
        public List<AuditLogModel> AuditLogs { get; set; }
        public List<InvestigationCommentModel> InvestigationComments { get; set; }
        public List<InvestigationTaskModel> InvestigationTasks { get; set; }
        public List<CategoryModel> Categories { get; set; }
        public bool Archived { get; set; }
        public bool IsDeleted { get; set; }
        public string CaseNumber { get; set; }
        public string BackgroundInfo { get; set; }
        public List<Guid> CategoryIds { get; set; }
        public bool IsLocationAdmin { get; set; }
        public Guid[] TagIds { get; set; }

        public Guid? ExtensionInvestigationId { get; set; }
        public Guid? ExtensionInvestigationExtensionId { get; set; }
        public string ExtensionInvestigationName { get; set; }
        public string ExtensionName { get; set; }

        public Guid? ConsequenceId { get; set; }
        public string ConsequenceName { get; set; }

        public List<AuditSectionQuestionFindingModel> Findings { get; set; }

        /// <summary>
        /// Any non-null AuditId counts, Guid.Empty included, unlike FromCase just below.
        /// </summary>
        public bool FromAudit => AuditId != null;

        public bool FromCase => CaseId != null && CaseId != Guid.Empty;

        /// <summary>
        /// Only FromAudit is consulted, so an investigation raised from a case still reports
        /// "Incident".
        /// </summary>
        public string Source => !FromAudit ? "Incident" : "Audit";

        public Guid? AuditId { get; set; }
        public Guid? CaseId { get; set; }
        /// <summary>
        /// True when at least one review entry is not deleted. Each entry is expected to carry a
        /// Review, because its Deleted flag is read directly.
        /// </summary>
        public bool ShowApproval => InvestigationReviews != null && 
                                    InvestigationReviews.Where(ir => !ir.Review.Deleted).Any();
        /// <summary>
        /// Counts only reviews that are open, not deleted and not approvals. With an open
        /// non-approval review it is true; if that review is closed it is false.
        /// </summary>
        public bool ShowReview => InvestigationReviews != null && 
                                  InvestigationReviews.Where(cr => !cr.Review.Deleted && !cr.Review.IsApproval && !cr.Review.Closed).Any();

        /// <summary>
        /// The second test runs over every entry, deleted ones included. A closed live review plus
        /// an open deleted one gives true: the first satisfies ShowApproval, the second is not
        /// closed.
        /// </summary>
        public bool ApprovalRequired => ShowApproval && InvestigationReviews.Any(x => !x.Review.Closed);
    }
}
