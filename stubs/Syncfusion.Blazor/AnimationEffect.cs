// Stands in for the Syncfusion Blazor AnimationEffect enum.
namespace Syncfusion.Blazor
{
    public enum AnimationEffect
    {
        None,
        SlideLeft,
        SlideRight,
    }
}
