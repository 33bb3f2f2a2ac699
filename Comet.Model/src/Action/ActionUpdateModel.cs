/*
 * Holds the editable fields of an action, with validation attributes whose display names and error
 * messages come from the ValidationMessages resources.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Comet.Model.Resources.ValidationMessages;

namespace Comet.Model.Action
{
    public class ActionUpdateModel
    {
        [Key]
        public Guid ActionEntityId { get; set; }
        /// <summary>
        /// When validated, a missing name reports the RequiredError resource message.
        /// </summary>
        [Display(Name = "Name", ResourceType = typeof(ValidationMessages))]
        [Required(ErrorMessageResourceName = "RequiredError", ErrorMessageResourceType = typeof(ValidationMessages))]
        public string Name { get; set; }
        public DateTime Created { get; set; }
        public Guid? AssigneeId { get; set; }
        public string AssigneeName { get; set; }
        public string AssigneeEmailAddress { get; set; }
        public string AssignedBy { get; set; }
        /// <summary>
        /// EmailAddress accepts null, so leaving the external assignee unset passes; a value that
        /// is not an email address reports EmailError.
        /// </summary>
        [Display(Name = "Email", ResourceType = typeof(ValidationMessages))]
        [EmailAddress(ErrorMessageResourceName = "EmailError", ErrorMessageResourceType = typeof(ValidationMessages))]
        public string ExternalAssignee { get; set; }
        /// <summary>
        /// Limits Status to three characters, the length of codes such as OPE and CMP used by the
        /// action models.
        /// </summary>
        [Display(Name = "Status", ResourceType = typeof(ValidationMessages))]
        [StringLength(3, ErrorMessageResourceName = "StringLengthError", ErrorMessageResourceType = typeof(ValidationMessages))]
        public string Status { get; set; }
        public DateTime? DueDate { get; set; }
        public bool Approved { get; set; }
        public Guid? ApproverId { get; set; }
        public bool ApprovalRequired { get; set; }
        public DateTime? CompletionDate { get; set; }
        public string Type { get; set; }
        public string Priority { get; set; }
        [Display(Name = "Description", ResourceType = typeof(ValidationMessages))]
        public string Description { get; set; }
        public bool FollowUp { get; set; }
    }
}
