/*
 * Lower-case string constants for panel info types; because they are const, their values are
 * copied into callers at compile time.
 */
namespace Comet.Constants
{
    public static class PanelInfoTypeConstants
    {
        public const string Info = "info";
        public const string Warning = "warning";
        public const string Error = "error";
    }

}
