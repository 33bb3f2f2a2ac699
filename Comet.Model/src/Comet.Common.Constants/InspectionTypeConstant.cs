namespace Comet.Common.Constants
{
    /// <summary>
    /// Inspection type codes of audit templates. The code base names the two kinds, audit and
    /// inspection, only together in a column heading (resource AuditInspection) and gives no
    /// codes, so this is the plainest working list: a three-letter code (the models allow three
    /// characters) for each kind. An unknown code's description is the code itself.
    /// </summary>
    public static class InspectionTypeConstant
    {
        public class InspectionType
        {
            public string Key { get; set; }
            public string Value { get; set; }
        }

        private static readonly Dictionary<string, string> ValuesAndDescriptions = new Dictionary<string, string>
        {
            { "AUD", "Audit" },
            { "INS", "Inspection" }
        };

        public static IEnumerable<InspectionType> GetValuesAndDescriptionsToList =>
            ValuesAndDescriptions.Select(x => new InspectionType { Key = x.Key, Value = x.Value });

        public static string GetDescription(string type) =>
            type != null && ValuesAndDescriptions.TryGetValue(type, out var description) ? description : type;
    }
}
