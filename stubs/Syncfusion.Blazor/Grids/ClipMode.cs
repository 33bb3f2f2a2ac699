// Stands in for the Syncfusion Blazor Grids ClipMode enum (how overlong cell text is cut).
namespace Syncfusion.Blazor.Grids
{
    public enum ClipMode
    {
        Clip,
        Ellipsis,
        EllipsisWithTooltip,
    }
}
