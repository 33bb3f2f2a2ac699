/*
 * Update input holding only a name; its Validate method returns an empty list, adding no rules.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.ExtensionPromptRootCause
{
    public class ExtensionPromptRootCauseUpdateModel : IValidatableObject
    {
        public string Name { get; set; }

        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }
    }
}
