// Stands in for the Syncfusion Blazor Grids TextAlign enum (alignment of a column's cells).
namespace Syncfusion.Blazor.Grids
{
    public enum TextAlign
    {
        Left,
        Right,
        Center,
        Justify,
    }
}
