// Stands in for the Syncfusion Blazor GridFilterSettings component: the filter UI of an SfGrid's columns.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Grids
{
    public class GridFilterSettings : GridSettingComponent
    {
        [Parameter]
        public FilterType Type { get; set; }

        protected override void Register(SfGridBase parent)
        {
            parent.FilterSettings = this;
            base.Register(parent);
        }

        protected override string State() => this.Type.ToString();
    }
}
