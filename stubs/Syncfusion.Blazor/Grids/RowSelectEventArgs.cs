// Stands in for the Syncfusion Blazor Grids RowSelectEventArgs<T> of GridEvents.RowSelected.
namespace Syncfusion.Blazor.Grids
{
    public class RowSelectEventArgs<T>
    {
        /// <summary>The selected row.</summary>
        public T Data { get; set; }
    }
}
