// Stands in for the Syncfusion Blazor GridAggregateColumn component: the footer cell under the column with the same Field.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Grids
{
    public class GridAggregateColumn : GridSettingComponent
    {
        [Parameter]
        public string Field { get; set; }

        [Parameter]
        public AggregateType Type { get; set; }

        /// <summary>Footer cell content (context: the grid's current rows).</summary>
        [Parameter]
        public RenderFragment<object> FooterTemplate { get; set; }

        protected override void Register(SfGridBase parent)
        {
            if (!parent.AggregateColumns.Contains(this))
            {
                parent.AggregateColumns.Add(this);
            }

            base.Register(parent);
        }

        protected override void Unregister(SfGridBase parent)
        {
            parent.AggregateColumns.Remove(this);
            base.Unregister(parent);
        }
    }
}
