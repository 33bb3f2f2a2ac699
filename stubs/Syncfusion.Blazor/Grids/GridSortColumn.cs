// Stands in for the Syncfusion Blazor GridSortColumn component: one starting sort order of an SfGrid.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Grids
{
    public class GridSortColumn : SfChildComponent<SfGridBase>
    {
        [Parameter]
        public string Field { get; set; }

        [Parameter]
        public SortDirection Direction { get; set; }

        protected override void Register(SfGridBase parent) => parent.AddInitialSort(this.Field, this.Direction);
    }
}
