// Stands in for the Syncfusion Blazor Grids FilterType enum (the filter UI of a grid or column).
namespace Syncfusion.Blazor.Grids
{
    public enum FilterType
    {
        Menu,
        CheckBox,
        Excel,
    }
}
