// Stands in for the Syncfusion Blazor TabEvents: hands the tab's Selecting and Selected callbacks to the SfTab around it.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Navigations
{
    public class TabEvents : SfChildComponent<SfTab>
    {
        [Parameter]
        public EventCallback<SelectingEventArgs> Selecting { get; set; }

        [Parameter]
        public EventCallback<SelectEventArgs> Selected { get; set; }

        protected override void Register(SfTab parent) => parent.Events = this;

        protected override void Unregister(SfTab parent)
        {
            if (parent.Events == this)
                parent.Events = null;
        }
    }
}
