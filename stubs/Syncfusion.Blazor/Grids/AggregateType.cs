// Stands in for the Syncfusion Blazor Grids AggregateType enum.
namespace Syncfusion.Blazor.Grids
{
    public enum AggregateType
    {
        /// <summary>The footer template shows a value of the caller's own.</summary>
        Custom,
    }
}
