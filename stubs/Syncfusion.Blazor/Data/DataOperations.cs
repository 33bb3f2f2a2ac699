// Stands in for the Syncfusion Blazor DataOperations: filtering, searching and sorting of in-memory rows by field name.
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace Syncfusion.Blazor.Data
{
    internal static class DataOperations
    {
        /// <summary>Value of a (dotted) field of a row, or null.</summary>
        public static object GetValue(object row, string field)
        {
            if (row == null || string.IsNullOrEmpty(field))
            {
                return null;
            }

            object current = row;
            foreach (var part in field.Split('.'))
            {
                if (current == null)
                {
                    return null;
                }

                if (current is IDictionary dictionary)
                {
                    current = dictionary.Contains(part) ? dictionary[part] : null;
                    continue;
                }

                var property = current.GetType().GetProperty(part, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                current = property?.GetValue(current);
            }

            return current;
        }

        public static IEnumerable<T> Filter<T>(IEnumerable<T> rows, IEnumerable<WhereFilter> filters)
        {
            if (filters == null)
            {
                return rows;
            }

            foreach (var filter in filters)
            {
                var current = filter;
                rows = rows.Where(r => Matches(r, current));
            }

            return rows;
        }

        public static bool Matches(object row, WhereFilter filter)
        {
            if (filter.IsComplex)
            {
                var parts = filter.predicates ?? new List<WhereFilter>();
                return string.Equals(filter.Condition, "or", StringComparison.OrdinalIgnoreCase)
                    ? parts.Count == 0 || parts.Any(p => Matches(row, p))
                    : parts.All(p => Matches(row, p));
            }

            return Compare(GetValue(row, filter.Field), filter.Operator, filter.value, filter.IgnoreCase);
        }

        public static IEnumerable<T> Search<T>(IEnumerable<T> rows, IEnumerable<string> fields, string key, bool ignoreCase)
        {
            if (string.IsNullOrEmpty(key))
            {
                return rows;
            }

            var fieldList = fields.ToList();
            return rows.Where(r => fieldList.Any(f => Compare(GetValue(r, f), "contains", key, ignoreCase)));
        }

        /// <summary>Sorts by each (field, ascending) pair, the first pair first.</summary>
        public static IEnumerable<T> Sort<T>(IEnumerable<T> rows, IEnumerable<(string Field, bool Ascending)> orders)
        {
            IOrderedEnumerable<T> ordered = null;
            foreach (var (field, ascending) in orders)
            {
                Func<T, object> key = r => GetValue(r, field);
                if (ordered == null)
                {
                    ordered = ascending ? rows.OrderBy(key, ValueComparer.Instance) : rows.OrderByDescending(key, ValueComparer.Instance);
                }
                else
                {
                    ordered = ascending ? ordered.ThenBy(key, ValueComparer.Instance) : ordered.ThenByDescending(key, ValueComparer.Instance);
                }
            }

            return ordered ?? rows;
        }

        public static bool Compare(object actual, string @operator, object expected, bool ignoreCase)
        {
            var op = (@operator ?? "equal").ToLowerInvariant();
            var comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

            switch (op)
            {
                case "contains":
                case "startswith":
                case "endswith":
                    var text = ToText(actual);
                    var part = ToText(expected);
                    if (text == null)
                    {
                        return false;
                    }

                    return op == "contains" ? text.Contains(part ?? string.Empty, comparison)
                        : op == "startswith" ? text.StartsWith(part ?? string.Empty, comparison)
                        : text.EndsWith(part ?? string.Empty, comparison);
                case "equal":
                    return ValueComparer.Instance.Compare(actual, Convert(expected, actual), ignoreCase) == 0;
                case "notequal":
                    return ValueComparer.Instance.Compare(actual, Convert(expected, actual), ignoreCase) != 0;
                case "greaterthan":
                    return actual != null && ValueComparer.Instance.Compare(actual, Convert(expected, actual)) > 0;
                case "greaterthanorequal":
                    return actual != null && ValueComparer.Instance.Compare(actual, Convert(expected, actual)) >= 0;
                case "lessthan":
                    return actual != null && ValueComparer.Instance.Compare(actual, Convert(expected, actual)) < 0;
                case "lessthanorequal":
                    return actual != null && ValueComparer.Instance.Compare(actual, Convert(expected, actual)) <= 0;
                // Operators other than the ten above, such as isnull, isnotnull or like, match no
                // row in this stub, while Syncfusion's data operations support them.
                default:
                    return false;
            }
        }

        private static string ToText(object value) =>
            value is IFormattable formattable ? formattable.ToString(null, CultureInfo.CurrentCulture) : value?.ToString();

        /// <summary>Turns a filter value typed in as text into the type of the row's value where it can.</summary>
        private static object Convert(object expected, object actual)
        {
            if (expected is not string text || actual == null || actual is string)
            {
                return expected;
            }

            try
            {
                var type = actual.GetType();
                if (type == typeof(Guid))
                {
                    return Guid.Parse(text);
                }

                if (type.IsEnum)
                {
                    return Enum.Parse(type, text, true);
                }

                return System.Convert.ChangeType(text, type, CultureInfo.CurrentCulture);
            }
            catch (Exception ex) when (ex is FormatException or InvalidCastException or ArgumentException or OverflowException)
            {
                return expected;
            }
        }

        private sealed class ValueComparer : IComparer<object>
        {
            public static readonly ValueComparer Instance = new();

            public int Compare(object x, object y) => this.Compare(x, y, false);

            public int Compare(object x, object y, bool ignoreCase)
            {
                if (x == null || y == null)
                {
                    return x == null ? (y == null ? 0 : -1) : 1;
                }

                if (x is string || y is string)
                {
                    return string.Compare(ToText(x), ToText(y), ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
                }

                if (x is DateTime dx && y is DateTime dy)
                {
                    return dx.CompareTo(dy);
                }

                if (x.GetType() == y.GetType() && x is IComparable comparable)
                {
                    return comparable.CompareTo(y);
                }

                if (IsNumber(x) && IsNumber(y))
                {
                    return System.Convert.ToDecimal(x, CultureInfo.InvariantCulture).CompareTo(System.Convert.ToDecimal(y, CultureInfo.InvariantCulture));
                }

                return string.Compare(ToText(x), ToText(y), StringComparison.Ordinal);
            }

            private static bool IsNumber(object value) =>
                value is byte or short or int or long or float or double or decimal or sbyte or ushort or uint or ulong;
        }
    }
}
