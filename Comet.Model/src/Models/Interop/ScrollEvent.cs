/*
 * Carries a scroll container's total height and its current horizontal and vertical offsets.
 */
namespace Comet.Model.Models.Interop
{
    public class ScrollEvent
    {
        public double ScrollHeight { get; set; }

        public double ScrollLeft { get; set; }

        public double ScrollTop { get; set; }
    }
}
