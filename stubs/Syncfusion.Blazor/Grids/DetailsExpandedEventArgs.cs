// Stands in for the Syncfusion Blazor Grids DetailsExpandedEventArgs<T> of GridEvents.DetailsExpanded.
namespace Syncfusion.Blazor.Grids
{
    public class DetailsExpandedEventArgs<T>
    {
        /// <summary>The row whose detail was opened.</summary>
        public T Data { get; set; }
    }
}
