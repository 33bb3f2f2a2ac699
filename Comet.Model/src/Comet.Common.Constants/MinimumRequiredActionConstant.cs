namespace Comet.Common.Constants
{
    /// <summary>
    /// The minimum required actions a RAM score can carry (RiskMatrixScore.MinimumRequiredAction). The
    /// code base names the codes but gives no text for them, so a code's description is the code itself.
    /// </summary>
    public static class MinimumRequiredActionConstant
    {
        /// <summary>
        /// One entry of the list the RAM score dialog offers: Key is the stored code, Value the shown text.
        /// </summary>
        public class MinimumRequiredAction
        {
            public string Key { get; set; }

            public string Value { get; set; }
        }

        private static readonly Dictionary<string, string> ValuesAndDescriptions = new Dictionary<string, string>
        {
            { "CloseCase", "CloseCase" },
            { "CreateCometLite", "CreateCometLite" },
            { "CreateCometFull", "CreateCometFull" }
        };

        public static IEnumerable<MinimumRequiredAction> GetValuesAndDescriptionsToList =>
            ValuesAndDescriptions.Select(x => new MinimumRequiredAction { Key = x.Key, Value = x.Value }).ToList();

        public static string GetDescription(string action) =>
            action != null && ValuesAndDescriptions.TryGetValue(action, out var description) ? description : action;
    }
}
