// Stands in for the Syncfusion Blazor Position enum (where an SfTooltip opens relative to its target).
namespace Syncfusion.Blazor.Popups
{
    public enum Position
    {
        TopCenter,
        BottomCenter,
        LeftCenter,
    }
}
