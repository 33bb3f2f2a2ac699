namespace Comet.Common.Constants
{
    /// <summary>
    /// The inspection type codes of audit templates, as the statistics charts label them. The
    /// code base names none of them and gives no text for them, so a code's description is the
    /// code itself.
    /// </summary>
    public static class AuditInspectionChartConstant
    {
        private static readonly Dictionary<string, string> ValuesAndDescriptions = new Dictionary<string, string>();

        public static string GetDescription(string inspectionType) =>
            inspectionType != null && ValuesAndDescriptions.TryGetValue(inspectionType, out var description) ? description : inspectionType;

        // No colour for a type is given anywhere in the code, so none is set here.
        public static string GetColor(string inspectionType) => string.Empty;
    }
}
