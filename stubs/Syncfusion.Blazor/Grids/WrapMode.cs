// Stands in for the Syncfusion Blazor Grids WrapMode enum (which cells wrap their text).
namespace Syncfusion.Blazor.Grids
{
    public enum WrapMode
    {
        Both,
        Content,
    }
}
