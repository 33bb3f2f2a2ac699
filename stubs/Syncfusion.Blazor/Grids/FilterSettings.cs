// Stands in for the Syncfusion Blazor Grids FilterSettings of a single GridColumn.
namespace Syncfusion.Blazor.Grids
{
    public class FilterSettings
    {
        public FilterType Type { get; set; }
    }
}
