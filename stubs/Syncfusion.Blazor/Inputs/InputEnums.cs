// Stands in for the Syncfusion Blazor enums of Syncfusion.Blazor.Inputs used by the client.
namespace Syncfusion.Blazor.Inputs
{
    public enum FloatLabelType
    {
        Never,
        Always,
        Auto
    }

    public enum InputType
    {
        Text,
        Email,
        Password
    }

    public enum ColorPickerMode
    {
        Picker,
        Palette
    }
}
