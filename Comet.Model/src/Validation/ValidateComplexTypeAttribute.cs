/*
 * Declares a marker validation attribute with no validation logic of its own.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Validation
{
    public class ValidateComplexTypeAttribute : ValidationAttribute
    {
        public ValidateComplexTypeAttribute()
        {
        }
    }
}
