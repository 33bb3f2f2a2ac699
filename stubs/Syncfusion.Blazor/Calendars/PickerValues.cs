// Shared by the Syncfusion Blazor date and time picker stand-ins: moves a picker's value (DateTime, DateTimeOffset, DateOnly, nullable or not) to and from the text of an HTML input.
using System.Globalization;

namespace Syncfusion.Blazor.Calendars
{
    internal static class PickerValues
    {
        public static DateTime? ToDateTime(object value) => value switch
        {
            DateTime dateTime => dateTime,
            DateTimeOffset offset => offset.DateTime,
            DateOnly date => date.ToDateTime(TimeOnly.MinValue),
            _ => null
        };

        public static T FromDateTime<T>(DateTime? value)
        {
            if (value == null)
                return default;
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            object result = type == typeof(DateTimeOffset) ? new DateTimeOffset(value.Value)
                : type == typeof(DateOnly) ? DateOnly.FromDateTime(value.Value)
                : value.Value;
            return (T)result;
        }

        public static string Format(DateTime? value, string format) =>
            value?.ToString(format, CultureInfo.InvariantCulture);

        public static DateTime? Parse(object text, params string[] formats) =>
            DateTime.TryParseExact(text?.ToString(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsed) ? parsed : null;

        public static DateTime? Clamp(DateTime? value, DateTime min, DateTime max) =>
            value == null ? null : value < min ? min : value > max ? max : value;
    }
}
