// Stands in for the Syncfusion Blazor MultiSelectEvents: hands the multi-select's callbacks to the SfMultiSelect around it.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.DropDowns
{
    public class MultiSelectEvents<TValue, TItem> : SfChildComponent<SfMultiSelect<TValue, TItem>>
    {
        [Parameter]
        public EventCallback<MultiSelectChangeEventArgs<TValue>> ValueChange { get; set; }

        [Parameter]
        public EventCallback<RemoveEventArgs<TItem>> ValueRemoved { get; set; }

        protected override void Register(SfMultiSelect<TValue, TItem> parent) => parent.Events = this;

        protected override void Unregister(SfMultiSelect<TValue, TItem> parent)
        {
            if (parent.Events == this)
                parent.Events = null;
        }
    }
}
