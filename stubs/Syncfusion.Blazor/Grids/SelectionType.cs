// Stands in for the Syncfusion Blazor Grids SelectionType enum.
namespace Syncfusion.Blazor.Grids
{
    public enum SelectionType
    {
        Single,
    }
}
