/*
 * Describes a change recorded against an investigation. Display names and required-field messages
 * come from the ValidationMessages resources. Category holds a code, and CategoryDescription turns
 * that code into readable text through CategoryChangeTypeConstant each time it is read.
 */
using System.ComponentModel.DataAnnotations;
using Comet.Common.Constants;

namespace Comet.Model.InvestigationChange;

public class InvestigationChangeModel
{
    /// <summary>
    /// Gets or sets the InvestigationChangeId.
    /// </summary>
    [Key]
    public required Guid InvestigationChangeId { get; set; }

    /// <summary>
    /// Gets or sets the InvestigationId.
    /// </summary>
    [Display(ResourceType = typeof(Resources.ValidationMessages.ValidationMessages),
        Name = "Investigation")]
    [Required(ErrorMessageResourceType = typeof(Resources.ValidationMessages.ValidationMessages),
        ErrorMessageResourceName = nameof(Resources.ValidationMessages.ValidationMessages.RequiredError))]
    public required Guid InvestigationId { get; set; }

    /// <summary>
    /// Gets or sets the Category.
    /// </summary>
    [Display(ResourceType = typeof(Resources.ValidationMessages.ValidationMessages),
        Name = nameof(Resources.ValidationMessages.ValidationMessages.Category))]
    [Required(ErrorMessageResourceType = typeof(Resources.ValidationMessages.ValidationMessages),
        ErrorMessageResourceName = nameof(Resources.ValidationMessages.ValidationMessages.RequiredError))]
    public required string Category { get; set; }
    /// <summary>
    /// Computed on every read and never stored, so it always reflects the current Category.
    /// </summary>
    public string CategoryDescription => CategoryChangeTypeConstant.GetDescription(Category);

    /// <summary>
    /// Gets or sets the Change.
    /// </summary>
    [Display(ResourceType = typeof(Resources.ValidationMessages.ValidationMessages),
        Name = nameof(Resources.ValidationMessages.ValidationMessages.Change))]
    [Required(ErrorMessageResourceType = typeof(Resources.ValidationMessages.ValidationMessages),
        ErrorMessageResourceName = nameof(Resources.ValidationMessages.ValidationMessages.RequiredError))]
    public required string Change { get; set; }

    /// <summary>
    /// Optional link with no validation attributes; if never assigned it stays Guid.Empty.
    /// </summary>
    public Guid ChangeId { get; set; }

    /// <summary>
    /// Gets or sets the Description.
    /// </summary>
    [Display(ResourceType = typeof(Resources.ValidationMessages.ValidationMessages),
        Name = nameof(Resources.ValidationMessages.ValidationMessages.Description))]
    [Required(ErrorMessageResourceType = typeof(Resources.ValidationMessages.ValidationMessages),
        ErrorMessageResourceName = nameof(Resources.ValidationMessages.ValidationMessages.RequiredError))]
    public required string Description { get; set; }

    /// <summary>
    /// Not validated; defaults to DateTime.MinValue when never assigned.
    /// </summary>
    public DateTime Created { get; set; }

    public string? CreatedBy { get; set; }

    /// <summary>
    /// Assigned and HasAssignments are separate flags, and nothing in this class ties them
    /// together; both default to false.
    /// </summary>
    public bool Assigned { get; set; }

    public bool HasAssignments { get; set; }
}
