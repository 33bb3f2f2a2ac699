// Stands in for the Syncfusion Blazor enums of Syncfusion.Blazor.DropDowns used by the client.
namespace Syncfusion.Blazor.DropDowns
{
    public enum FilterType
    {
        Contains
    }

    public enum VisualMode
    {
        Box,
        CheckBox,
        Delimiter,
        MultiSelectbar
    }

    public enum SortOrder
    {
        None,
        Ascending
    }
}
