namespace Comet.Common.Constants
{
    /// <summary>
    /// The audit log change type codes. The code base names none of them and gives no text for them, so a code's
    /// description is the code itself.
    /// </summary>
    public static class AuditChangeTypeConstant
    {
        private static readonly Dictionary<string, string> ValuesAndDescriptions = new Dictionary<string, string>();

        public static string GetDescription(string changeType) =>
            changeType != null && ValuesAndDescriptions.TryGetValue(changeType, out var description) ? description : changeType;
    }
}
