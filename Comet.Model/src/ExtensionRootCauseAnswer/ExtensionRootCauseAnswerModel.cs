/*
 * Links a root map entry to an extension investigation and exposes a display string built from the
 * entry's code and description. Validate adds no errors.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.ExtensionRootCauseAnswer;

public class ExtensionRootCauseAnswerModel : IValidatableObject
{
    public Guid ExtensionRootCauseAnswerId { get; set; }
    public Guid RootMapId { get; set; }
    public string RootMapCode { get; set; }
    public string RootMapDescription { get; set; }
    /// <summary>
    /// Joins code and description with a colon and a space, so code R1 and description Slip give
    /// "R1: Slip". A null part becomes empty text.
    /// </summary>
    public string RootMapDetail { get { return RootMapCode + ": " + RootMapDescription;} }
    public Guid ExtensionInvestigationId { get; set; }
    public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
    {
        return new List<ValidationResult>();
    }
}
