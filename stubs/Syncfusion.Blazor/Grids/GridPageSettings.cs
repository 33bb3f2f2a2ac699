// Stands in for the Syncfusion Blazor GridPageSettings component: rows per page of an SfGrid.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Grids
{
    public class GridPageSettings : GridSettingComponent
    {
        [Parameter]
        public int PageSize { get; set; } = 12;

        /// <summary>true shows a page-size chooser with default sizes; a list of sizes shows those.</summary>
        [Parameter]
        public object PageSizes { get; set; }

        protected override void Register(SfGridBase parent)
        {
            parent.PageSettings = this;
            base.Register(parent);
        }

        protected override string State() => $"{this.PageSize}|{this.PageSizes}";
    }
}
