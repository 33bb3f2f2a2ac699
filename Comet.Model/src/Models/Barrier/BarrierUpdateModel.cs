/*
 * Barrier edit form whose field labels and required-field messages come from the
 * ValidationMessages resource, not from literal strings.
 */
using System.ComponentModel.DataAnnotations;
using Comet.Model.Resources.ValidationMessages;

namespace Comet.Model.Models.Barrier;

public class BarrierUpdateModel
{
    public Guid? BarrierId { get; set; }
    /// <summary>
    /// The display name uses the resource key "Category", so validation messages refer to this
    /// field by that label rather than as Reference.
    /// </summary>
    [Display(Name = "Category", ResourceType = typeof(ValidationMessages))]
    [Required(ErrorMessageResourceType = typeof(ValidationMessages), ErrorMessageResourceName = nameof(ValidationMessages.RequiredError))]
    public string? Reference { get; set; }

    [Display(Name = "Barrier", ResourceType = typeof(ValidationMessages))]
    [Required(ErrorMessageResourceType = typeof(ValidationMessages), ErrorMessageResourceName = nameof(ValidationMessages.RequiredError))]
    public string Name { get; set; }
    public string CreatedBy { get; set; }
    public DateTime? Modified { get; set; }
}
