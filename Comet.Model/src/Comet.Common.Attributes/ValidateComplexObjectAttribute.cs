using System.Collections;
using System.ComponentModel.DataAnnotations;
using Comet.Model.Validation;

namespace Comet.Common.Attributes
{
    /// <summary>
    /// Validates the object the property holds, or each item of a list, by that object's own
    /// attributes. The first failure of the nested objects is reported on this property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ValidateComplexObjectAttribute : ValidateComplexTypeAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value == null)
            {
                return ValidationResult.Success;
            }

            var items = value is IEnumerable enumerable && value is not string
                ? enumerable.Cast<object>()
                : new[] { value };

            var results = new List<ValidationResult>();
            foreach (var item in items.Where(i => i != null))
            {
                Validator.TryValidateObject(item, new ValidationContext(item), results, true);
            }

            if (results.Count > 0)
            {
                var memberNames = validationContext.MemberName == null ? null : new[] { validationContext.MemberName };
                return new ValidationResult(results[0].ErrorMessage, memberNames);
            }

            return ValidationResult.Success;
        }
    }
}
