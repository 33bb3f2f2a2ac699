// Stand-in for BlazorSortableJS's SortGroup: shows Items through Template; dropping a dragged item onto another moves it there in the bound list (also between groups of one GroupName) and raises OnSort.
using BlazorSortableJS;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace BlazorSortableJS.Components
{
    public class SortGroup<TItem> : ComponentBase
    {
        /// <summary>
        /// The group and item being dragged, shared by every group on the page (one drag at a time).
        /// </summary>
        private static SortGroup<TItem> dragSource;
        private static TItem dragItem;

        [Parameter]
        public List<TItem> Items { get; set; }

        [Parameter]
        public RenderFragment<SortableJSSortItem<TItem>> Template { get; set; }

        [Parameter]
        public string Id { get; set; }

        [Parameter]
        public string Class { get; set; }

        /// <summary>
        /// Groups with the same name take items dragged from one another.
        /// </summary>
        [Parameter]
        public string GroupName { get; set; }

        /// <summary>
        /// Raised after a drop changed the order of Items (for both groups when an item moved between groups).
        /// </summary>
        [Parameter]
        public EventCallback<SortableEvent<TItem>> OnSort { get; set; }

        /// <summary>
        /// Items in their current order, with the named int property of each set to its position.
        /// </summary>
        public Task<List<TItem>> GetOrderListAsync(string propertyName)
        {
            var items = (Items ?? new List<TItem>()).ToList();
            var property = typeof(TItem).GetProperty(propertyName);
            for (var i = 0; i < items.Count; i++)
            {
                if (items[i] != null && property?.CanWrite == true && property.PropertyType == typeof(int))
                {
                    property.SetValue(items[i], i);
                }
            }

            return Task.FromResult(items);
        }

        private void OnDragStart(TItem item)
        {
            dragSource = this;
            dragItem = item;
        }

        private void OnDragEnd()
        {
            dragSource = null;
            dragItem = default;
        }

        private bool Accepts(SortGroup<TItem> source) =>
            ReferenceEquals(source, this) || (!string.IsNullOrEmpty(GroupName) && source.GroupName == GroupName);

        /// <summary>
        /// Puts the dragged item at the target's place (the end of the group when atEnd).
        /// </summary>
        private async Task OnDropAsync(TItem target, bool atEnd)
        {
            var source = dragSource;
            var item = dragItem;
            if (source == null || !Accepts(source) || Items == null || source.Items == null || !source.Items.Contains(item))
            {
                return;
            }

            OnDragEnd();
            if (!atEnd && EqualityComparer<TItem>.Default.Equals(item, target))
            {
                return;
            }

            source.Items.Remove(item);
            var index = atEnd ? Items.Count : Items.IndexOf(target);
            Items.Insert(index < 0 ? Items.Count : index, item);

            if (!ReferenceEquals(source, this))
            {
                source.Refresh();
                await source.OnSort.InvokeAsync(new SortableEvent<TItem> { Sender = source });
            }

            await OnSort.InvokeAsync(new SortableEvent<TItem> { Sender = this });
        }

        private void Refresh() => _ = InvokeAsync(StateHasChanged);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", Id);
            builder.AddAttribute(2, "class", Class);
            // Cancelling dragover is what lets the group and its items take a drop.
            builder.AddEventPreventDefaultAttribute(4, "ondragover", true);
            // A drop on the group itself, below its items, puts the dragged item at the end.
            builder.AddAttribute(5, "ondrop", EventCallback.Factory.Create<DragEventArgs>(this, () => OnDropAsync(default, true)));
            builder.AddEventPreventDefaultAttribute(6, "ondrop", true);
            foreach (var item in Items ?? new List<TItem>())
            {
                builder.OpenElement(7, "div");
                builder.SetKey(item);
                builder.AddAttribute(8, "draggable", "true");
                builder.AddAttribute(9, "ondragstart", EventCallback.Factory.Create<DragEventArgs>(this, () => OnDragStart(item)));
                builder.AddEventStopPropagationAttribute(10, "ondragstart", true);
                builder.AddAttribute(11, "ondragend", EventCallback.Factory.Create<DragEventArgs>(this, OnDragEnd));
                // The drop also reaches the group (and any group around it); the first handler that
                // takes the drag clears it, so the others do nothing.
                builder.AddAttribute(12, "ondrop", EventCallback.Factory.Create<DragEventArgs>(this, () => OnDropAsync(item, false)));
                builder.AddEventPreventDefaultAttribute(14, "ondrop", true);
                builder.AddContent(15, Template, new SortableJSSortItem<TItem> { Data = item });
                builder.CloseElement();
            }

            builder.CloseElement();
        }
    }
}
