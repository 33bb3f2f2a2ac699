// Stands in for the Syncfusion Blazor MenuEvents: hands the menu's ItemSelected callback to the SfContextMenu around it.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Navigations
{
    public class MenuEvents<TValue> : SfChildComponent<SfContextMenu<TValue>>
    {
        [Parameter]
        public EventCallback<MenuEventArgs<TValue>> ItemSelected { get; set; }

        protected override void Register(SfContextMenu<TValue> parent) => parent.Events = this;

        protected override void Unregister(SfContextMenu<TValue> parent)
        {
            if (parent.Events == this)
                parent.Events = null;
        }
    }
}
