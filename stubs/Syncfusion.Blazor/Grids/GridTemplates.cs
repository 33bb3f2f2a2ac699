// Stands in for the Syncfusion Blazor GridTemplates component: the toolbar and row-detail templates of an SfGrid.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Grids
{
    public class GridTemplates : GridSettingComponent
    {
        /// <summary>Shown above the grid (context: the grid).</summary>
        [Parameter]
        public RenderFragment<object> ToolbarTemplate { get; set; }

        /// <summary>Shown under a row whose expander is opened (context: the row).</summary>
        [Parameter]
        public RenderFragment<object> DetailTemplate { get; set; }

        protected override void Register(SfGridBase parent)
        {
            parent.Templates = this;
            base.Register(parent);
        }
    }
}
