// Stands in for the Syncfusion Blazor TreeViewEvents: hands the tree's NodeChecked and NodeSelecting callbacks to the SfTreeView around it.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Navigations
{
    public class TreeViewEvents<TValue> : SfChildComponent<SfTreeView<TValue>>
    {
        [Parameter]
        public EventCallback<NodeCheckEventArgs> NodeChecked { get; set; }

        [Parameter]
        public EventCallback<NodeSelectEventArgs> NodeSelecting { get; set; }

        protected override void Register(SfTreeView<TValue> parent) => parent.Events = this;

        protected override void Unregister(SfTreeView<TValue> parent)
        {
            if (parent.Events == this)
                parent.Events = null;
        }
    }
}
