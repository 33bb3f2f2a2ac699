/*
 * Holds the editable review fields. Validation draws its messages and display names from the
 * ValidationMessages resources, and it requires at least one reviewer Guid, a due date and
 * details. IsApproval is a flag with no validation.
 */
using Comet.Model.Resources.ValidationMessages;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.Review
{
    public class UpdateReviewModel
    {
        [Key]
        public Guid ReviewId { get; set; }
        public Guid EntityId { get; set; }

        /// <summary>
        /// Required rejects a null list and MinLength(1) rejects an empty one, so each case gets
        /// its own resource message.
        /// </summary>
        [Display(Name = nameof(ValidationMessages.Reviewers), ResourceType = typeof(ValidationMessages))]
        [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
        [MinLength(1, ErrorMessageResourceName = nameof(ValidationMessages.MinLengthError), ErrorMessageResourceType = typeof(ValidationMessages))]
        public List<Guid> ReviewUserIds { get; set; }

        /// <summary>
        /// Required never fails on a non-nullable DateTimeOffset, so an unset due date arrives as
        /// the type's default value rather than as an error.
        /// </summary>
        [Display(Name = nameof(ValidationMessages.DueDate), ResourceType = typeof(ValidationMessages))]
        [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
        public DateTimeOffset DueDate { get; set; }

        [Display(Name = nameof(ValidationMessages.Details), ResourceType = typeof(ValidationMessages))]
        [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
        public string Details { get; set; }

        public bool IsApproval { get; set; }
    }
}
