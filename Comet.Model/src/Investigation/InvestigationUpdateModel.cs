/*
 * Input model for creating or editing an investigation, checked through data annotations before
 * use. Required and length rules guard the codes and name. DateLessThan attributes tie each date
 * to another date property, and ConsequenceRequired makes ConsequenceId's rule depend on SIDType.
 * Related records are passed only as id lists (CategoryIds, TagIds) rather than attached objects.
 */
using System;
using System.Collections.Generic;
using Comet.Common.Attributes;
using Comet.Model.Resources.ValidationMessages;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Investigation
{
    public class InvestigationUpdateModel
    {
        [Key]
        public Guid InvestigationId { get; set; }
        public Guid? UserId { get; set; }
        public Guid? InvestigationFileId { get; set; }
        public string ImportId { get; set; }

        /// <summary>
        /// Uses the dedicated LocationRequiredError message instead of the generic RequiredError
        /// with a display name. Because the Guid is nullable, a missing location fails here.
        /// </summary>
        [Required(ErrorMessageResourceName = nameof(ValidationMessages.LocationRequiredError),
            ErrorMessageResourceType = typeof(ValidationMessages))]
        public Guid? LocationId { get; set; }

        [Display(Name = "Name", ResourceType = typeof(ValidationMessages))]
        [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
        [StringLength(255, ErrorMessageResourceName = nameof(ValidationMessages.StringLengthError), ErrorMessageResourceType = typeof(ValidationMessages))]
        public string Name { get; set; }

        [Display(Name = "Type", ResourceType = typeof(ValidationMessages))]
        [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
        public string Type { get; set; }

        [Display(Name = "SIDField", ResourceType = typeof(ValidationMessages))]
        [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
        [StringLength(3, ErrorMessageResourceName = nameof(ValidationMessages.StringLengthError), ErrorMessageResourceType = typeof(ValidationMessages))]
        public string SIDType { get; set; }

        [Display(Name = "Format", ResourceType = typeof(ValidationMessages))]
        [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
        [StringLength(3, ErrorMessageResourceName = nameof(ValidationMessages.StringLengthError), ErrorMessageResourceType = typeof(ValidationMessages))]
        public string Format { get; set; } = "COM";

        [Display(Name = "Status", ResourceType = typeof(ValidationMessages))]
        [StringLength(3, ErrorMessageResourceName = nameof(ValidationMessages.StringLengthError), ErrorMessageResourceType = typeof(ValidationMessages))]
        public string Status { get; set; }

        [Display(Name = "IncidentDate", ResourceType = typeof(ValidationMessages))]
        [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
        public DateTime IncidentDate { get; set; }
        
        /// <summary>
        /// Compared against IncidentDate, the property named by DateProperty, and fails with
        /// IncidentDateError.
        /// </summary>
        [DateLessThan(
            DateProperty = nameof(IncidentDate),
            ErrorMessageResourceName = nameof(ValidationMessages.IncidentDateError),
            ErrorMessageResourceType = typeof(ValidationMessages))]
        [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
        public DateTime InvestigationDate { get; set; }
        
        /// <summary>
        /// Checked against InvestigationDate rather than IncidentDate, giving a chain: IncidentDate
        /// to InvestigationDate, then InvestigationDate to TargetDate.
        /// </summary>
        [DateLessThan(
            DateProperty = nameof(InvestigationDate),
            ErrorMessageResourceName = nameof(ValidationMessages.TargetDateError),
            ErrorMessageResourceType = typeof(ValidationMessages))]
        public DateTime? TargetDate { get; set; }
        
        /// <summary>
        /// Also measured against InvestigationDate, with its own CompletionDate error message.
        /// </summary>
        [DateLessThan(
            DateProperty = nameof(InvestigationDate),
            ErrorMessageResourceName = nameof(ValidationMessages.CompletionDateError),
            ErrorMessageResourceType = typeof(ValidationMessages))]
        public DateTime? CompletionDate { get; set; }
        public string Summary { get; set; }
        public string Issues { get; set; }
        public string AuditComments { get; set; }

        [Required]
        public bool Private { get; set; }
        public DateTime Modified { get; set; }
        public DateTime Created { get; set; }
        public bool Archived { get; set; }
        public bool IsDeleted { get; set; }
        public string CaseNumber { get; set; }
        public string BackgroundInfo { get; set; }
        public List<Guid> CategoryIds { get; set; }
        public Guid[] TagIds { get; set; }

        public Guid? ExtensionInvestigationId { get; set; }
        public Guid? ExtensionInvestigationExtensionId { get; set; }

        /// <summary>
        /// Validation reads SIDType through SIDTypeProperty, so whether a missing consequence is an
        /// error depends on the SIDType value as well as on ConsequenceId.
        /// </summary>
        [ConsequenceRequired(SIDTypeProperty = nameof(SIDType),
            ErrorMessageResourceName = nameof(ValidationMessages.ConsequenceRequiredError),
            ErrorMessageResourceType = typeof(ValidationMessages))]
        public Guid? ConsequenceId { get; set; }

        public Guid? AuditSectionQuestionId { get; set; }

        public Guid? CaseId { get; set; }

        /// <summary>
        /// Both null and Guid.Empty mean the investigation did not come from a case.
        /// </summary>
        public bool FromCase => CaseId != null && CaseId != Guid.Empty;
    }
}
