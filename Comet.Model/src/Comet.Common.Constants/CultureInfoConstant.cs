namespace Comet.Common.Constants
{
    /// <summary>
    /// The cultures the language selector offers.
    /// </summary>
    public static class CultureInfoConstant
    {
        private static readonly string[] CultureValues = { "en-GB" };

        public static string[] GetCultureValues() => CultureValues;

        /// <summary>
        /// The culture's own name for itself, e.g. "English (United Kingdom)".
        /// </summary>
        public static string GetDescription(string cultureName) =>
            System.Globalization.CultureInfo.GetCultureInfo(cultureName).NativeName;
    }
}
