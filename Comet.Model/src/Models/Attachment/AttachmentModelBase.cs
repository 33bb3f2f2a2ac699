/*
 * Shared fields for attachment models, which the action and audit attachment classes extend. Name
 * and Type must be present and at most 255 characters; CreatedBy is optional but limited to the
 * same length. Display names and error texts come from the ValidationMessages resources, so
 * messages follow the resource culture.
 */
using Comet.Model.Resources.ValidationMessages;
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.Attachment
{
    public class AttachmentModelBase
    {
        /// <summary>
        /// Each attribute names a resource entry with nameof, so renaming a ValidationMessages
        /// entry must be matched here.
        /// </summary>
        [Display(Name = nameof(ValidationMessages.Name), ResourceType = typeof(ValidationMessages))]
        [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
        [StringLength(255, ErrorMessageResourceName = nameof(ValidationMessages.StringLengthError), ErrorMessageResourceType = typeof(ValidationMessages))]
        public string Name { get; set; }

        [Display(Name = nameof(ValidationMessages.Type), ResourceType = typeof(ValidationMessages))]
        [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
        [StringLength(255, ErrorMessageResourceName = nameof(ValidationMessages.StringLengthError), ErrorMessageResourceType = typeof(ValidationMessages))]
        public string Type { get; set; }
        /// <summary>
        /// Created, Image, Annotation and Hyperlink carry no validation attributes.
        /// </summary>
        public DateTime Created { get; set; }
        [Display(Name = nameof(ValidationMessages.CreatedBy), ResourceType = typeof(ValidationMessages))]
        [StringLength(255, ErrorMessageResourceName = nameof(ValidationMessages.StringLengthError), ErrorMessageResourceType = typeof(ValidationMessages))]
        public string CreatedBy { get; set; }
        public string Image { get; set; }
        public string Annotation { get; set; }
        public string Hyperlink { get; set; }
        /// <summary>
        /// A new attachment is not featured unless this is set.
        /// </summary>
        public bool Featured { get; set; } = false;

    }
}
