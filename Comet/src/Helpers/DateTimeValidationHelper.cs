/*
 * Checks date and time text typed by a user. Null or empty text counts as valid, and so does any
 * case where a parsed value already exists. Only non-empty text with no value that also fails
 * exact parsing is reported invalid.
 */
using Comet.Common.Constants;
using System;
using System.Globalization;

namespace Comet.Helpers
{
    public static class DateTimeValidationHelper
    {
        public static bool IsValidDate(string dateString, DateTime? date)
        {
            CultureInfo provider = new CultureInfo("en-GB");

            bool isDateInvalid = dateString?.Length > 0 && !date.HasValue && !DateTime.TryParseExact(dateString, FormatConstants.DateFormat, provider, DateTimeStyles.None, out _);

            return !isDateInvalid;
        }

        public static bool IsValidTime(string timeString, DateTime? time)
        {
            // Requires the exact "hh:mm" pattern, so "09:30" parses.
            bool isTimeInvalid = timeString?.Length > 0 && !time.HasValue && !TimeSpan.TryParseExact(timeString, "hh\\:mm", null, out _);

            return !isTimeInvalid;
        }
    }
}
