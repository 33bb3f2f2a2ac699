using System.Text.RegularExpressions;

namespace Comet.Common.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Spaces out the words of a PascalCase name: "RoleAdmin" becomes "Role Admin".
        /// </summary>
        public static string PadWords(this string value)
        {
            return Regex.Replace(value, "(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " ");
        }

        /// <summary>
        /// Cuts the text to maxLength characters, adding "..." when asked and something was cut.
        /// </summary>
        public static string Truncate(this string value, int maxLength, bool addEllipses = false)
        {
            if (string.IsNullOrEmpty(value) || value.Length <= maxLength)
            {
                return value;
            }

            return value.Substring(0, maxLength) + (addEllipses ? "..." : string.Empty);
        }

        /// <summary>
        /// Makes editor HTML well-formed XHTML: void elements (br, hr, img, ...) are closed and the
        /// named space entity becomes its numeric form. Null stays null.
        /// </summary>
        public static string ConvertHtmlToXhtml(this string html)
        {
            if (html == null)
            {
                return null;
            }

            var xhtml = Regex.Replace(html, @"<(area|base|br|col|embed|hr|img|input|link|meta|param|source|track|wbr)\b([^>]*?)\s*/?>", "<$1$2 />", RegexOptions.IgnoreCase);
            return xhtml.Replace("&nbsp;", "&#160;");
        }
    }
}
