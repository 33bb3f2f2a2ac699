// Stands in for the Syncfusion Blazor GridSelectionSettings component: how rows of an SfGrid are selected.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Grids
{
    public class GridSelectionSettings : GridSettingComponent
    {
        [Parameter]
        public SelectionType Type { get; set; }

        protected override void Register(SfGridBase parent)
        {
            parent.SelectionSettings = this;
            base.Register(parent);
        }
    }
}
