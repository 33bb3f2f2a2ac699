using System.Reflection;

namespace Comet.Utility
{
    /// <summary>
    /// The client's version, as the side bar shows it.
    /// </summary>
    public static class VersionUtility
    {
        public static string GetVersion()
        {
            return typeof(VersionUtility).Assembly.GetName().Version?.ToString(3);
        }
    }
}
