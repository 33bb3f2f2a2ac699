namespace Comet.Common.Constants
{
    /// <summary>
    /// SID type codes: GRD (grid) and CRT (chart), as the SID type selector labels them.
    /// </summary>
    public static class SIDTypeConstant
    {
        private static readonly Dictionary<string, string> ValuesAndDescriptions = new Dictionary<string, string>
        {
            { "GRD", "Grid" },
            { "CRT", "Chart" }
        };

        public static string GetDescription(string sidType) =>
            sidType != null && ValuesAndDescriptions.TryGetValue(sidType, out var description) ? description : sidType;
    }
}
