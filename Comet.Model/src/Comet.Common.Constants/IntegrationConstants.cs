namespace Comet.Common.Constants
{
    /// <summary>
    /// Integration run codes. The code base names no status code and gives no text or colour for
    /// one, so a status's description is the status itself.
    /// </summary>
    public static class IntegrationConstants
    {
        public static class Status
        {
            public static string GetDescription(string status) => status;

            // No colour for a status is given anywhere in the code, so none is set here.
            public static string GetColor(string status) => string.Empty;

            public static string GetTextColor(string status) => string.Empty;
        }
    }
}
