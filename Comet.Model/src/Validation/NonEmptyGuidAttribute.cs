/*
 * Rejects Guid.Empty with a fixed message and accepts every other value, including null and
 * non-Guid values, because it replaces RequiredAttribute's own check.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Validation
{
    public class NonEmptyGuidAttribute : RequiredAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value is Guid && Guid.Empty == (Guid)value)
            {
                return new ValidationResult("Guid cannot be empty.");
            }

            return null;
        }
    }
}
