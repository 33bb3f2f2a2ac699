/*
 * Flat projection of an investigation for list or table display. Names for the user, location and
 * categories are read from attached UserModel, LocationModel and CategoryModel objects. Status,
 * format and type text comes from the constant lookups, and the source flags come from AuditId and
 * CaseId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Comet.Common.Constants;
using Comet.Model.Category;
using Comet.Model.Location;
using Comet.Model.User;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Investigation
{
    public class InvestigationTableRowModel
    {
        [Key]
        public Guid InvestigationId { get; set; }
        public string DisplayId => InvestigationId.ToString()[..7].ToUpper();
        public Guid? UserId { get; set; }
        public UserModel User { get; set; }
        /// <summary>
        /// Null when no User is attached.
        /// </summary>
        public string UserName => User?.Fullname;
        public string ImportId { get; set; }

        [Required]
        public Guid LocationId { get; set; }
        public LocationModel Location { get; set; }
        /// <summary>
        /// Null when no Location is attached.
        /// </summary>
        public string LocationName => Location?.Name;

        [Required]
        [StringLength(255)]
        public string Name { get; set; }

        [Required]
        public string Type { get; set; }
        
        [Required]
        [StringLength(3)]
        public string Format { get; set; }
        public string FormatDescription => InvestigationFormatConstant.GetDescription(Format);
        public bool IsComet60 => Format == "C60";

        public string TypeDescription => IncidentTypeConstant.GetDescription(Type);
        
        [Required]
        [StringLength(3)]
        public string Status { get; set; }

        public string StatusDescription
        {
            get => StatusConstant.GetDescription(Status);
            set { }
        }
        
        [Required]
        public DateTime IncidentDate { get; set; }

        /// <summary>
        /// The property is nullable, so Required rejects a null value here.
        /// </summary>
        [Required]
        public DateTime? InvestigationDate { get; set; }

        /// <summary>
        /// A null InvestigationDate gives null, whereas TargetDateString below gives an empty
        /// string.
        /// </summary>
        public string InvestigationDateString => InvestigationDate?.ToString("dd-MMM-yyyy");

        public DateTime? TargetDate { get; set; }

        public string TargetDateString => TargetDate == null ? string.Empty : ((DateTime)TargetDate).ToString("dd-MMM-yyyy");
        public DateTime? CompletionDate { get; set; }

        [Required]
        public bool Private { get; set; }
        public bool Archived { get; set; }
        public bool IsDeleted { get; set; }
        public string CaseNumber { get; set; }
        /// <summary>
        /// Starts as an empty list so Category can join without a null check unless the list is
        /// replaced by null.
        /// </summary>
        public List<CategoryModel> Categories { get; set; } = new List<CategoryModel>();

        /// <summary>
        /// Joins category names with comma and space: categories "Fire" and "Spill" give "Fire,
        /// Spill", and no categories give an empty string.
        /// </summary>
        public string Category => string.Join(", ", Categories.Select(c => c.Name));

        public List<Guid> CategoryIds { get; set; }

        public Guid? AuditSectionQuestionId { get; set; }
        public Guid? AuditId { get; set; }
        /// <summary>
        /// Here Guid.Empty does not count as coming from an audit, matching FromCase.
        /// </summary>
        public bool FromAudit => AuditId != null && AuditId != Guid.Empty;

        public Guid? CaseId { get; set; }

        public bool FromCase => CaseId != null && CaseId != Guid.Empty;

        public string Source => !FromAudit ? "Incident" : "Audit";
    }
}
