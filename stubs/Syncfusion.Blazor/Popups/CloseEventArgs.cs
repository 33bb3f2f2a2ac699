// Stands in for the Syncfusion Blazor CloseEventArgs of SfDialog.Closed.
namespace Syncfusion.Blazor.Popups
{
    public class CloseEventArgs
    {
    }
}
