/*
 * Supplies a quoted font-family list for chart text.
 */
namespace Comet.Helpers
{
    public class FontHelper
    {
        public static string ChartFonts => "'Segoe UI', 'GeezaPro', 'DejaVu Serif', 'sans-serif', '-apple-system', 'BlinkMacSystemFont'";
    }
}
