/*
 * Checks that a collection or sequence holds at least one item, putting the field name into the
 * {0} message placeholder.
 */
using System.Collections;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Comet.Model.Validation
{
    public class RequiresAtLeastOneAttribute : ValidationAttribute
    {
        public RequiresAtLeastOneAttribute()
            : base("The {0} field must contain at least one item.")
        {
        }

        public override bool IsValid(object value)
        {
            if (value != null)
            {
                // Uses Count when ICollection is available and otherwise enumerates; null, empty
                // and non-enumerable values fail, while a non-empty string passes as an
                // IEnumerable.
                if (value is ICollection collection && collection.Count > 0)
                    return true;
                else if (value is IEnumerable enumerable && enumerable.Cast<object>().Any())
                    return true;
            }

            return false;
        }
    }
}
