// Stands in for the Syncfusion Blazor enums of Syncfusion.Blazor.Buttons used by the client.
namespace Syncfusion.Blazor.Buttons
{
    public enum IconPosition
    {
        Left,
        Right
    }

    public enum LabelPosition
    {
        After,
        Before
    }

    public enum IconName
    {
        Copy,
        Plus,
        Warning
    }

    public enum IconSize
    {
        Medium,
        Large
    }
}
