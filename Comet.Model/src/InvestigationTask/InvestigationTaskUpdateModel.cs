/*
 * Input for editing a task. Display names and error messages are looked up in the
 * ValidationMessages resources by property name, not written here, so the validation text changes
 * with those resources.
 */
using System.ComponentModel.DataAnnotations;
using Comet.Common.Attributes;
using Comet.Model.Resources.ValidationMessages;

namespace Comet.Model.InvestigationTask;

public class InvestigationTaskUpdateModel
{
    public Guid InvestigationId { get; set; }
    public Guid? InvestigationEventId { get; set; }
    public Guid? InvestigationEventDataId { get; set; }

    /// <summary>
    /// The assignee is checked by RequiresNonEmptyGuid, which reports the RequiredError message
    /// under the AssignedTo display name.
    /// </summary>
    [RequiresNonEmptyGuid(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError),
        ErrorMessageResourceType = typeof(ValidationMessages))]
    [Display(Name = nameof(ValidationMessages.AssignedTo), ResourceType = typeof(ValidationMessages))]
    public Guid? UserId { get; set; }

    [Display(Name = nameof(ValidationMessages.Task), ResourceType = typeof(ValidationMessages))]
    [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError),
        ErrorMessageResourceType = typeof(ValidationMessages))]
    public string Task { get; set; }

    /// <summary>
    /// Required never fails on a non-nullable DateTime or bool, so an unset Date or Completed
    /// passes as its default value.
    /// </summary>
    [Display(Name = nameof(ValidationMessages.Date), ResourceType = typeof(ValidationMessages))]
    [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError),
        ErrorMessageResourceType = typeof(ValidationMessages))]
    public DateTime Date { get; set; }

    [Display(Name = nameof(ValidationMessages.Completed), ResourceType = typeof(ValidationMessages))]
    [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError),
        ErrorMessageResourceType = typeof(ValidationMessages))]
    public bool Completed { get; set; }

    /// <summary>
    /// Optional; only its length is limited to 255 characters, and null passes.
    /// </summary>
    [Display(Name = nameof(ValidationMessages.CompletedBy), ResourceType = typeof(ValidationMessages))]
    [StringLength(255, ErrorMessageResourceName = nameof(ValidationMessages.StringLengthError),
        ErrorMessageResourceType = typeof(ValidationMessages))]
    public string CompletedBy { get; set; }
}
