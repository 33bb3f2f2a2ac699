// Stand-in for the series and tooltip settings of Syncfusion.Blazor.Charts.SfChart.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Charts
{
    public class ChartSeriesCollection : ComponentBase
    {
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, ChildContent);
        }
    }

    public class ChartSeries : ComponentBase, IDisposable
    {
        [CascadingParameter]
        private SfChart Chart { get; set; }

        /// <summary>
        /// Any enumerable; each item's XName and YName properties give a point.
        /// </summary>
        [Parameter]
        public object DataSource { get; set; }

        [Parameter]
        public string XName { get; set; }

        [Parameter]
        public string YName { get; set; }

        [Parameter]
        public string PointColorMapping { get; set; }

        [Parameter]
        public double ColumnSpacing { get; set; }

        [Parameter]
        public double ColumnWidth { get; set; } = 0.7;

        /// <summary>
        /// Type is never read, so every series draws as columns in this stub, unlike Syncfusion,
        /// which draws the given series type.
        /// </summary>
        [Parameter]
        public ChartSeriesType Type { get; set; }

        protected override void OnInitialized() => Chart?.Series.Add(this);

        protected override void OnParametersSet() => Chart?.Refresh();

        public void Dispose()
        {
            if (Chart != null && Chart.Series.Remove(this))
            {
                Chart.Refresh();
            }
        }
    }

    public class ChartTooltipSettings : ComponentBase
    {
        [CascadingParameter]
        private SfChart Chart { get; set; }

        [Parameter]
        public bool Enable { get; set; }

        protected override void OnParametersSet()
        {
            if (Chart != null)
            {
                Chart.Tooltip = this;
                Chart.Refresh();
            }
        }
    }
}
