// Stands in for the Syncfusion Blazor ToolbarEvents: hands the toolbar's Clicked callback to the SfToolbar around it.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Navigations
{
    public class ToolbarEvents : SfChildComponent<SfToolbar>
    {
        [Parameter]
        public EventCallback<ClickEventArgs> Clicked { get; set; }

        protected override void Register(SfToolbar parent) => parent.Events = this;

        protected override void Unregister(SfToolbar parent)
        {
            if (parent.Events == this)
                parent.Events = null;
        }
    }
}
