// Stands in for the Syncfusion Blazor Grids RowDroppedEventArgs<T> of GridEvents.RowDropped.
namespace Syncfusion.Blazor.Grids
{
    public class RowDroppedEventArgs<T>
    {
        /// <summary>The dragged rows.</summary>
        public List<T> Data { get; set; }

        /// <summary>Index in the grid's rows where they were dropped.</summary>
        public int DropIndex { get; set; }
    }
}
