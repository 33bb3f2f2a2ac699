// Stands in for the Syncfusion Blazor ButtonType enum of DialogButton.Type.
namespace Syncfusion.Blazor.Popups
{
    public enum ButtonType
    {
        Button,
    }
}
