// Stand-in for BlazorSortableJS's SortableJSSortItem: one item of a sort group, as handed to its Template.
namespace BlazorSortableJS
{
    public class SortableJSSortItem<TItem>
    {
        public TItem Data { get; set; }
    }
}
