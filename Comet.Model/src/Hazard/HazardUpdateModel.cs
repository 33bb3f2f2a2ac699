/*
 * Input for a hazard: a required name and a required array of incident types. Display names and
 * error texts come from the ValidationMessages resources.
 */
using Comet.Model.Resources.ValidationMessages;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Hazard;

public class HazardUpdateModel
{

    [Display(Name = "Name", ResourceType = typeof(ValidationMessages))]
    [Required(ErrorMessageResourceType = typeof(ValidationMessages), ErrorMessageResourceName = "RequiredError")]
    [StringLength(255, ErrorMessageResourceType = typeof(ValidationMessages), ErrorMessageResourceName = "StringLengthError")]
    public string Name { get; set; }
    /// <summary>
    /// Required rejects only a null array here, so an empty array passes.
    /// </summary>
    [Display(Name = "IncidentTypes", ResourceType = typeof(ValidationMessages))]
    [Required(ErrorMessageResourceType = typeof(ValidationMessages), ErrorMessageResourceName = "RequiredError")]
    public string[] IncidentTypes { get; set; }
}
