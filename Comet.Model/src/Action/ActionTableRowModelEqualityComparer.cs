using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Comet.Model.Action
{
    /// <summary>
    /// Treats two rows as equal when their status descriptions match, so duplicates are counted per
    /// status, not per action.
    /// </summary>
    public class ActionTableRowModelEqualityComparer : IEqualityComparer<ActionTableRowModel>
    {
        /// <summary>
        /// Mutable public static field shared by all callers.
        /// </summary>
        public static ActionTableRowModelEqualityComparer Default = new ActionTableRowModelEqualityComparer();

        public bool Equals(ActionTableRowModel x, ActionTableRowModel y)
        {
            if (x == null && y == null)
            {
                // Both objects are null, so they are considered equal.
                return true;
            }

            if (x == null || y == null)
            {
                // One of the objects is null, so they are not equal.
                return false;
            }

            // Relies on the computed description, which changes when the date passes the due date.
            return EqualityComparer<string>.Default.Equals(x.StatusDescription, y.StatusDescription);
        }

        public int GetHashCode([DisallowNull] ActionTableRowModel obj)
        {
            // A null description hashes to 0, in the same way as a null object.
            return obj?.StatusDescription?.GetHashCode() ?? 0;
        }
    }
}
