// Stand-in for BlazorSortableJS's SortableEvent: what OnSort reports, the sort group whose items were reordered.
namespace BlazorSortableJS.Components
{
    public class SortableEvent<TItem>
    {
        public SortGroup<TItem> Sender { get; set; }
    }
}
