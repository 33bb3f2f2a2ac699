/*
 * Records one change to an entity: the change type code, who made it and when, and a required
 * description of at most 255 characters.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Comet.Common.Constants;
using Comet.Model.Resources.ValidationMessages;

namespace Comet.Model.AuditLog
{
    public class AuditLogModel
    {
        public Guid EntityId { get; set; }
        public string ChangeType { get; set; }
        /// <summary>
        /// Looks the code up through AuditChangeTypeConstant on every read rather than storing the
        /// text.
        /// </summary>
        public string ChangeTypeDescription => AuditChangeTypeConstant.GetDescription(ChangeType);
        [Display(Name = "Description", ResourceType = typeof(ValidationMessages))]
        [Required(ErrorMessageResourceName = "DescriptionRequiredError", ErrorMessageResourceType = typeof(ValidationMessages))]
        [MaxLength(255, ErrorMessageResourceName = "MaxLengthError", ErrorMessageResourceType = typeof(ValidationMessages))]
        public string Description { get; set; }
        public DateTime Created { get; set; }
        public string CreatedBy { get; set; }
    }
}
