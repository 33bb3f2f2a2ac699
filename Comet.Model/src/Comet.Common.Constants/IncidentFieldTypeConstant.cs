namespace Comet.Common.Constants
{
    /// <summary>
    /// The incident field type codes. The code base names none of them and gives no text for them, so a code's
    /// description is the code itself.
    /// </summary>
    public static class IncidentFieldTypeConstant
    {
        private static readonly Dictionary<string, string> ValuesAndDescriptions = new Dictionary<string, string>();

        public static string GetDescription(string fieldType) =>
            fieldType != null && ValuesAndDescriptions.TryGetValue(fieldType, out var description) ? description : fieldType;
    }
}
