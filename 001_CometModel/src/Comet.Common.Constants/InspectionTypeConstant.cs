namespace Comet.Common.Constants
{
    /// <summary>
    /// Inspection type codes of audit templates. The code base names none of them and gives no
    /// text for them, so the list is empty and a code's description is the code itself.
    /// </summary>
    public static class InspectionTypeConstant
    {
        public class InspectionType
        {
            public string Key { get; set; }
            public string Value { get; set; }
        }

        private static readonly Dictionary<string, string> ValuesAndDescriptions = new Dictionary<string, string>();

        public static IEnumerable<InspectionType> GetValuesAndDescriptionsToList =>
            ValuesAndDescriptions.Select(x => new InspectionType { Key = x.Key, Value = x.Value });

        public static string GetDescription(string type) =>
            type != null && ValuesAndDescriptions.TryGetValue(type, out var description) ? description : type;
    }
}
