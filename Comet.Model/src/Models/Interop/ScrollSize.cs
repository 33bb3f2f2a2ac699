/*
 * Carries a scroll container's full width and height and its largest horizontal scroll offset.
 */
namespace Comet.Model.Models.Interop
{
    public class ScrollSize
    {
        public double ScrollWidth { get; set; }

        public double ScrollHeight { get; set; }

        public double MaxScrollLeft { get; set; }
    }
}
