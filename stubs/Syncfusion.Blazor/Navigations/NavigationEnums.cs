// Stands in for the Syncfusion Blazor enums of Syncfusion.Blazor.Navigations used by the client.
namespace Syncfusion.Blazor.Navigations
{
    public enum ItemType
    {
        Button,
        Separator,
        Input
    }

    public enum ItemAlign
    {
        Left,
        Right
    }

    public enum SidebarType
    {
        Over,
        Push,
        Slide
    }

    public enum SidebarPosition
    {
        Left,
        Right
    }

    public enum ExpandMode
    {
        Multiple,
        Single
    }

    public enum OverflowMode
    {
        Scrollable
    }
}
