/*
 * Carries an extension's id, name and enabled flag. Its Validate hook returns an empty list, so
 * object-level validation never adds errors.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Extension;

public class ExtensionModel: IValidatableObject
{
    public Guid ExtensionId { get; set; }
    public string Name { get; set; }
    public bool Enabled { get; set; }
    public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
    {
        return new List<ValidationResult>();
    }
}
