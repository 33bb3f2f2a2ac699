namespace Comet.Common.Constants
{
    /// <summary>
    /// Action status codes. The code base names the codes but gives no text for them, so a
    /// code's description is the code itself.
    /// </summary>
    public static class ActionStatusConstant
    {
        public static readonly Dictionary<string, string> ValuesAndDescriptions = new Dictionary<string, string>
        {
            { "OPE", "OPE" },
            { "PND", "PND" },
            { "OVD", "OVD" },
            { "CMP", "CMP" }
        };

        public static string GetDescription(string status) =>
            status != null && ValuesAndDescriptions.TryGetValue(status, out var description) ? description : status;

        // No colour for a status is given anywhere in the code, so none is set here.
        public static string GetColor(string status) => string.Empty;

        public static string GetTextColor(string status) => string.Empty;
    }
}
