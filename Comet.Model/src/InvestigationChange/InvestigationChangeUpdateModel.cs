using System.ComponentModel.DataAnnotations;

namespace Comet.Model.InvestigationChange;

/// <summary>
/// Form model for editing a change. Its validation attributes and resource messages match those on
/// InvestigationChangeModel and should stay in step with them.
/// </summary>
public class InvestigationChangeUpdateModel
{
    /// <summary>
    /// The form starts empty; the client creates it with new() and the form fills the required members.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SetsRequiredMembers]
    public InvestigationChangeUpdateModel()
    {
    }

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
    /// Gets or sets the Change.
    /// </summary>
    [Display(ResourceType = typeof(Resources.ValidationMessages.ValidationMessages), 
        Name = nameof(Resources.ValidationMessages.ValidationMessages.Change))]
    [Required(ErrorMessageResourceType = typeof(Resources.ValidationMessages.ValidationMessages), 
        ErrorMessageResourceName = nameof(Resources.ValidationMessages.ValidationMessages.RequiredError))]
    public required string Change { get; set; }

    /// <summary>
    /// Gets or sets the Description.
    /// </summary>
    [Display(ResourceType = typeof(Resources.ValidationMessages.ValidationMessages), 
        Name = nameof(Resources.ValidationMessages.ValidationMessages.Description))]
    [Required(ErrorMessageResourceType = typeof(Resources.ValidationMessages.ValidationMessages), 
        ErrorMessageResourceName = nameof(Resources.ValidationMessages.ValidationMessages.RequiredError))]
    public required string Description { get; set; }

    /// <summary>
    /// Optional and not validated, so it is Guid.Empty when the caller leaves it out.
    /// </summary>
    public Guid ChangeId { get; set; }
}
