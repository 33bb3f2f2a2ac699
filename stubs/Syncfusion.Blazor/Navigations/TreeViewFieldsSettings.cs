// Stands in for the Syncfusion Blazor TreeViewFieldsSettings: the flat data of the SfTreeView around it and the properties naming each node and its parent.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Navigations
{
    public class TreeViewFieldsSettings<TValue> : SfChildComponent<SfTreeView<TValue>>
    {
        [Parameter]
        public IEnumerable<TValue> DataSource { get; set; }

        [Parameter]
        public string Id { get; set; }

        [Parameter]
        public string Text { get; set; }

        [Parameter]
        public string ParentID { get; set; }

        [Parameter]
        public string HasChildren { get; set; }

        protected override void Register(SfTreeView<TValue> parent)
        {
        }

        protected override void OnParametersSet() => this.Parent?.SetFields(this);
    }
}
