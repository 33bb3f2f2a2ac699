namespace Comet.Common.Constants
{
    /// <summary>
    /// Investigation format codes; COM is the default for a new investigation. The code base
    /// gives no text for them, so a code's description is the code itself.
    /// </summary>
    public static class InvestigationFormatConstant
    {
        private static readonly Dictionary<string, string> ValuesAndDescriptions = new Dictionary<string, string>
        {
            { "COM", "COM" },
            { "C60", "C60" }
        };

        public static string GetDescription(string format) =>
            format != null && ValuesAndDescriptions.TryGetValue(format, out var description) ? description : format;

        // No colour for a format is given anywhere in the code, so none is set here.
        public static string GetColor(string format) => string.Empty;

        public static string GetTextColor(string format) => string.Empty;
    }
}
