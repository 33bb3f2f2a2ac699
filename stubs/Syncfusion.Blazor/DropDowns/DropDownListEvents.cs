// Stands in for the Syncfusion Blazor DropDownListEvents: hands the drop-down's callbacks to the SfDropDownList around it.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.DropDowns
{
    /// <summary>
    /// Only five callbacks are declared in this stub; the library's DropDownListEvents also has
    /// others, such as Focus, Blur and OnOpen.
    /// </summary>
    public class DropDownListEvents<TValue, TItem> : SfChildComponent<SfDropDownList<TValue, TItem>>
    {
        [Parameter]
        public EventCallback<ChangeEventArgs<TValue, TItem>> ValueChange { get; set; }

        [Parameter]
        public EventCallback<SelectEventArgs<TItem>> OnValueSelect { get; set; }

        [Parameter]
        public EventCallback<FilteringEventArgs> Filtering { get; set; }

        [Parameter]
        public EventCallback<PopupEventArgs> Opened { get; set; }

        [Parameter]
        public EventCallback<ClosedEventArgs> Closed { get; set; }

        protected override void Register(SfDropDownList<TValue, TItem> parent) => parent.Events = this;

        protected override void Unregister(SfDropDownList<TValue, TItem> parent)
        {
            if (parent.Events == this)
                parent.Events = null;
        }
    }
}
