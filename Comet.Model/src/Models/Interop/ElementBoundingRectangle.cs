/*
 * Carries an element's bounding box as doubles: its origin, its size and the four edge positions,
 * each set separately.
 */
namespace Comet.Model.Models.Interop
{
    public class ElementBoundingRectangle
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
        public double Left { get; set; }
    }
}
