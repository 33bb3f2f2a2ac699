// Stands in for the Syncfusion Blazor Grids CommandButtonType enum (what a command column button is for).
namespace Syncfusion.Blazor.Grids
{
    public enum CommandButtonType
    {
        None,
        Edit,
        Save,
        Cancel,
    }
}
