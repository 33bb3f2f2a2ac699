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
    }
}
