// Stands in for the Syncfusion Blazor Grids ColumnType enum (the kind of value a column holds).
namespace Syncfusion.Blazor.Grids
{
    public enum ColumnType
    {
        None,
        String,
        Number,
        Date,
        DateTime,
    }
}
