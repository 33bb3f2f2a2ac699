/*
 * Holds the editable fields of an investigation, and its data-annotation attributes drive
 * validation. A location, a name of up to 255 characters, a type, the incident and start dates,
 * the privacy flag and a three-character Format are required. The remaining fields are optional
 * text, created and modified times, and links to a user, a file, a category, tags, and extension
 * or audit records.
 */
using Comet.Common.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.Investigation
{
    public class InvestigationCometLiteUpdateModel
    {
        [Key]
        public Guid InvestigationId { get; set; }
        public Guid? UserId { get; set; }
		public Guid? InvestigationFileId { get; set; }
        public string ImportId { get; set; }

        /// <summary>
        /// LocationId is nullable, so an unselected location stays null and Required rejects it
        /// with this message. A non-nullable Guid would always hold a value and would pass.
        /// </summary>
        [Required(ErrorMessage = "Please select a location")]
        public Guid? LocationId { get; set; }
        public string LocationName { get; set; }

        [Required]
        [StringLength(255)]
        public string Name { get; set; }

        [Required]
        public string Type { get; set; }

        [StringLength(3)]
        public string Status { get; set; }

        // The date the investigation occurred on site
        [Required]
        public DateTime IncidentDate { get; set; }

        // The date the investigation actually began
        [Required]
        public DateTime InvestigationDate { get; set; }

        // The date the investigation should be completed by
        public DateTime? TargetDate { get; set; }

        // The date the investigation actually finished
        [DateLessThan(DateProperty = "InvestigationDate", ErrorMessage = "Please ensure the Target Completion Date is not less than the Investigation Start Date")]
        public DateTime? CompletionDate { get; set; }

        public string Summary { get; set; }
        public string Issues { get; set; }
        public string AuditComments { get; set; }

        /// <summary>
        /// Required on a plain bool never fails, because the value can't be null; if the value is
        /// missing, Private is false.
        /// </summary>
        [Required]
        public bool Private { get; set; }

        public DateTime Modified { get; set; }

        public DateTime Created { get; set; }

        public bool Archived { get; set; }
        public bool IsDeleted { get; set; }

        public string CaseNumber { get; set; }

        /// <summary>
        /// The "COM" default means a new instance already meets both Format rules.
        /// </summary>
        [Required]
        [StringLength(3)]
        public string Format { get; set; } = "COM";

        public string BackgroundInfo { get; set; }

        public Guid? CategoryId { get; set; }

        public Guid[] TagIds { get; set; }

        public Guid? ExtensionInvestigationId { get; set; }

        public Guid? ExtensionInvestigationExtensionId { get; set; }

        public Guid? AuditSectionQuestionId { get; set; }
    }
}
