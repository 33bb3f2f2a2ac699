// Stand-in for DragDrop.Blazor's DragDropList: lists Items through ItemTemplate; dropping a dragged item onto another moves it there in the bound list and raises OnItemSwap (OnItemAdded when it came from another list).
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DragDrop.Blazor
{
    public class DragDropList<TItem> : ComponentBase
    {
        /// <summary>
        /// The list and item being dragged, shared by every list on the page (one drag at a time).
        /// </summary>
        private static DragDropList<TItem> dragSource;
        private static TItem dragItem;

        [Parameter]
        public List<TItem> Items { get; set; }

        [Parameter]
        public RenderFragment<TItem> ItemTemplate { get; set; }

        [Parameter]
        public bool AllowsDrag { get; set; }

        /// <summary>
        /// Raised after an item from another list was dropped into this one.
        /// </summary>
        [Parameter]
        public EventCallback OnItemAdded { get; set; }

        /// <summary>
        /// Raised after an item was moved within this list.
        /// </summary>
        [Parameter]
        public EventCallback OnItemSwap { get; set; }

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

        /// <summary>
        /// Puts the dragged item at the target's place (the end of the list for a null target).
        /// </summary>
        private async Task OnDropAsync(TItem target, bool atEnd)
        {
            var source = dragSource;
            var item = dragItem;
            OnDragEnd();
            if (source == null || Items == null || source.Items == null || !source.Items.Contains(item))
            {
                return;
            }

            if (!atEnd && EqualityComparer<TItem>.Default.Equals(item, target))
            {
                return;
            }

            source.Items.Remove(item);
            var index = atEnd ? Items.Count : Items.IndexOf(target);
            Items.Insert(index < 0 ? Items.Count : index, item);

            if (ReferenceEquals(source, this))
            {
                await OnItemSwap.InvokeAsync();
            }
            else
            {
                source.Refresh();
                await OnItemAdded.InvokeAsync();
            }
        }

        private void Refresh() => _ = InvokeAsync(StateHasChanged);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "dragdrop-list");
            foreach (var item in Items ?? new List<TItem>())
            {
                builder.OpenElement(2, "div");
                builder.SetKey(item);
                builder.AddAttribute(3, "class", "dragdrop-item");
                builder.AddAttribute(4, "draggable", AllowsDrag ? "true" : "false");
                if (AllowsDrag)
                {
                    builder.AddAttribute(5, "ondragstart", EventCallback.Factory.Create<DragEventArgs>(this, () => OnDragStart(item)));
                    builder.AddAttribute(6, "ondragend", EventCallback.Factory.Create<DragEventArgs>(this, OnDragEnd));
                    // Cancelling dragover is what lets the item take a drop.
                    builder.AddEventPreventDefaultAttribute(8, "ondragover", true);
                    builder.AddAttribute(9, "ondrop", EventCallback.Factory.Create<DragEventArgs>(this, () => OnDropAsync(item, false)));
                    builder.AddEventPreventDefaultAttribute(10, "ondrop", true);
                    builder.AddEventStopPropagationAttribute(11, "ondrop", true);
                }

                builder.AddContent(12, ItemTemplate, item);
                builder.CloseElement();
            }

            if (AllowsDrag)
            {
                // A drop below the last item puts the dragged item at the end.
                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "class", "dragdrop-end");
                builder.AddAttribute(15, "style", "min-height: 1em;");
                builder.AddEventPreventDefaultAttribute(17, "ondragover", true);
                builder.AddAttribute(18, "ondrop", EventCallback.Factory.Create<DragEventArgs>(this, () => OnDropAsync(default, true)));
                builder.AddEventPreventDefaultAttribute(19, "ondrop", true);
                builder.CloseElement();
            }

            builder.CloseElement();
        }
    }
}
