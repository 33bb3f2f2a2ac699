using Comet.Common.Permissions;

namespace Comet.Common.Constants
{
    /// <summary>
    /// Incident (investigation) type codes, described by the event type texts the case dashboard's
    /// filter (CasesTable.CaseFilterHandler) names.
    /// </summary>
    public static class IncidentTypeConstant
    {
        /// <summary>
        /// Text of the "all types" entry; GetValueOrAll maps it to a null type.
        /// </summary>
        private const string All = "All";

        public class IncidentType
        {
            public string Key { get; set; }
            public string Value { get; set; }
        }

        private static readonly Dictionary<string, string> ValuesAndDescriptions = new Dictionary<string, string>
        {
            { "SAF", "Safety" },
            { "ENV", "Environmental" },
            { "EQU", "Equipment" },
            { "QUA", "Quality" },
            { "BUS", "Business" },
            { "SEC", "Security" }
        };

        public static IEnumerable<IncidentType> GetValuesAndDescriptionsToList =>
            ValuesAndDescriptions.Select(x => new IncidentType { Key = x.Key, Value = x.Value });

        public static string GetDescription(string type) =>
            type != null && ValuesAndDescriptions.TryGetValue(type, out var description) ? description : type;

        // No colour for a type is given anywhere in the code, so none is set here.
        public static string GetColour(string type) => string.Empty;

        public static string GetTextColor(string type) => string.Empty;

        public static List<LookupItem<string>> GetItems() =>
            ValuesAndDescriptions.Select(x => new LookupItem<string> { Value = x.Key, Text = x.Value }).ToList();

        /// <summary>
        /// The types with an "All" entry (null value) in front.
        /// </summary>
        public static List<LookupItem<string>> GetItemsAndAll() =>
            new[] { new LookupItem<string> { Value = null, Text = All } }.Concat(GetItems()).ToList();

        /// <summary>
        /// The type code for an entry's text; the "All" entry, or an unknown text, gives null.
        /// </summary>
        public static string GetValueOrAll(string text) =>
            GetItems().FirstOrDefault(x => x.Text == text)?.Value;

        /// <summary>
        /// The Investigate right a user needs for a type. The permission set has no right per
        /// type, so no extra right is needed for any type.
        /// </summary>
        public static InvestigatePermissions MapConstantToPermission(string type) => InvestigatePermissions.None;

        /// <summary>
        /// The barrier targets offered for an investigation type, by key and text. The code base
        /// names none.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, string>> Targets(string type) =>
            Enumerable.Empty<KeyValuePair<string, string>>();
    }
}
