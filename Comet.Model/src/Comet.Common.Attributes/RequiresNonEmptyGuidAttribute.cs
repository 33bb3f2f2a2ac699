using System.ComponentModel.DataAnnotations;
using Comet.Model.Validation;

namespace Comet.Common.Attributes
{
    /// <summary>
    /// Required for a Guid: null fails as with Required, and Guid.Empty fails by the
    /// NonEmptyGuid check. The message is this attribute's own (ErrorMessage or the resource).
    /// </summary>
    public class RequiresNonEmptyGuidAttribute : NonEmptyGuidAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value == null || base.IsValid(value, validationContext) != ValidationResult.Success)
            {
                var memberNames = validationContext.MemberName == null ? null : new[] { validationContext.MemberName };
                return new ValidationResult(this.FormatErrorMessage(validationContext.DisplayName), memberNames);
            }

            return ValidationResult.Success;
        }
    }
}
