// Stands in for the Syncfusion Blazor Grids CommandClickEventArgs<T> of GridEvents.CommandClicked.
namespace Syncfusion.Blazor.Grids
{
    public class CommandClickEventArgs<T>
    {
        /// <summary>The row whose button was clicked.</summary>
        public T RowData { get; set; }

        /// <summary>The command button that was clicked.</summary>
        public GridCommandColumn CommandColumn { get; set; }
    }
}
