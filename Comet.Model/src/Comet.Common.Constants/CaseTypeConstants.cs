namespace Comet.Common.Constants
{
    /// <summary>
    /// Case (report) type codes, described by the report type texts the case dashboard's filter
    /// (CasesTable.CaseFilterHandler) names. The code names only OBS, so Incident and Near Miss
    /// take codes of the same kind (the first three letters).
    /// </summary>
    public static class CaseTypeConstants
    {
        private static readonly Dictionary<string, string> ValuesAndDescriptions = new Dictionary<string, string>
        {
            { "INC", "Incident" },
            { "NEA", "Near Miss" },
            { "OBS", "Observation" }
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
