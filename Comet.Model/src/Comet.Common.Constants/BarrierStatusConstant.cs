namespace Comet.Common.Constants
{
    /// <summary>
    /// Barrier status codes; PEN is a new barrier's status. The code base names the codes but
    /// gives no text for them, so a code's description is the code itself.
    /// </summary>
    public static class BarrierStatusConstant
    {
        public class BarrierStatus
        {
            public string Key { get; set; }
            public string Value { get; set; }
        }

        private static readonly Dictionary<string, string> ValuesAndDescriptions = new Dictionary<string, string>
        {
            { "PEN", "PEN" },
            { "EFF", "EFF" },
            { "FAI", "FAI" },
            { "MIS", "MIS" }
        };

        public static IEnumerable<BarrierStatus> GetValuesAndDescriptionsToList =>
            ValuesAndDescriptions.Select(x => new BarrierStatus { Key = x.Key, Value = x.Value });

        public static string GetDescription(string status) =>
            status != null && ValuesAndDescriptions.TryGetValue(status, out var description) ? description : status;
    }
}
