/*
 * Input for changing an extension, holding only its name. Validate reports no errors for any
 * input.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Extension;

public class ExtensionUpdateModel : IValidatableObject
{
    public string Name { get; set; }

    public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
    {
        return new List<ValidationResult>();
    }
}
