// Stands in for the Syncfusion Blazor TreeViewTemplates: the node template of the SfTreeView around it.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Navigations
{
    public class TreeViewTemplates<TValue> : SfChildComponent<SfTreeView<TValue>>
    {
        [Parameter]
        public RenderFragment<TValue> NodeTemplate { get; set; }

        protected override void Register(SfTreeView<TValue> parent) => parent.SetTemplates(this);

        protected override void Unregister(SfTreeView<TValue> parent) => parent.SetTemplates(null);
    }
}
