// Stands in for the Syncfusion Blazor Grids SortDirection enum.
namespace Syncfusion.Blazor.Grids
{
    public enum SortDirection
    {
        Ascending,
        Descending,
    }
}
