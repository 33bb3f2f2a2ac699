namespace Comet.Common.Constants
{
    /// <summary>
    /// Case (report) type codes. The code base names only OBS and gives no text for it, so a
    /// code's description is the code itself.
    /// </summary>
    public static class CaseTypeConstants
    {
        private static readonly Dictionary<string, string> ValuesAndDescriptions = new Dictionary<string, string>
        {
            { "OBS", "OBS" }
        };

        public static string GetDescription(string type) =>
            type != null && ValuesAndDescriptions.TryGetValue(type, out var description) ? description : type;

        public static List<LookupItem<string>> GetItems() =>
            ValuesAndDescriptions.Select(x => new LookupItem<string> { Value = x.Key, Text = x.Value }).ToList();

        // No colour for a type is given anywhere in the code, so none is set here.
        public static string GetColour(string type) => string.Empty;

        public static string GetTextColour(string type) => string.Empty;
    }
}
