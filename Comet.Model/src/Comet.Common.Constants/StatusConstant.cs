namespace Comet.Common.Constants
{
    /// <summary>
    /// Investigation status codes. Only CLS has a text in the code base ("Closed"); any other
    /// code's description is the code itself.
    /// </summary>
    public static class StatusConstant
    {
        private static readonly Dictionary<string, string> ValuesAndDescriptions = new Dictionary<string, string>
        {
            { "DRA", "DRA" },
            { "CLS", "Closed" }
        };

        public static string GetDescription(string status) =>
            status != null && ValuesAndDescriptions.TryGetValue(status, out var description) ? description : status;

        /// <summary>
        /// The code for a description, e.g. "Closed" gives "CLS"; an unknown text gives null.
        /// </summary>
        public static string GetValue(string description) =>
            ValuesAndDescriptions.FirstOrDefault(x => x.Value == description).Key;

        // No colour for a status is given anywhere in the code, so none is set here.
        public static string GetColor(string status) => string.Empty;

        public static string GetTextColor(string status) => string.Empty;
    }
}
