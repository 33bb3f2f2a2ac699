// Stand-in for the axis settings of Syncfusion.Blazor.Charts.SfChart: primary X and Y axes and their label, title, grid-line and tick settings.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Charts
{
    public class ChartPrimaryXAxis : ComponentBase
    {
        [CascadingParameter]
        private SfChart Chart { get; set; }

        /// <summary>
        /// ValueType is never read in this stub, so every X value becomes an evenly spaced category
        /// band. Syncfusion spaces DateTime and Double axes by value.
        /// </summary>
        [Parameter]
        public ValueType ValueType { get; set; }

        [Parameter]
        public string Title { get; set; }

        [Parameter]
        public string Format { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        internal ChartAxisLabelStyle LabelStyle { get; set; }

        internal ChartAxisTitleStyle TitleStyle { get; set; }

        internal ChartAxisMajorGridLines MajorGridLines { get; set; }

        internal void Refresh() => Chart?.Refresh();

        protected override void OnInitialized()
        {
            if (Chart != null)
            {
                Chart.XAxis = this;
            }
        }

        protected override void OnParametersSet() => Refresh();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<ChartPrimaryXAxis>>(0);
            builder.AddComponentParameter(1, "Value", this);
            builder.AddComponentParameter(2, "IsFixed", true);
            builder.AddComponentParameter(3, "ChildContent", ChildContent);
            builder.CloseComponent();
        }
    }

    public class ChartPrimaryYAxis : ComponentBase
    {
        [CascadingParameter]
        private SfChart Chart { get; set; }

        [Parameter]
        public double Interval { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        internal ChartAxisLabelStyle LabelStyle { get; set; }

        internal ChartAxisMajorGridLines MajorGridLines { get; set; }

        internal void Refresh() => Chart?.Refresh();

        protected override void OnInitialized()
        {
            if (Chart != null)
            {
                Chart.YAxis = this;
            }
        }

        protected override void OnParametersSet() => Refresh();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<ChartPrimaryYAxis>>(0);
            builder.AddComponentParameter(1, "Value", this);
            builder.AddComponentParameter(2, "IsFixed", true);
            builder.AddComponentParameter(3, "ChildContent", ChildContent);
            builder.CloseComponent();
        }
    }

    public class ChartAxisLabelStyle : ComponentBase
    {
        [CascadingParameter]
        private ChartPrimaryXAxis XAxis { get; set; }

        [CascadingParameter]
        private ChartPrimaryYAxis YAxis { get; set; }

        [Parameter]
        public string FontFamily { get; set; }

        protected override void OnParametersSet()
        {
            if (XAxis != null)
            {
                XAxis.LabelStyle = this;
                XAxis.Refresh();
            }

            if (YAxis != null)
            {
                YAxis.LabelStyle = this;
                YAxis.Refresh();
            }
        }
    }

    public class ChartAxisTitleStyle : ComponentBase
    {
        [CascadingParameter]
        private ChartPrimaryXAxis XAxis { get; set; }

        [Parameter]
        public string FontFamily { get; set; }

        protected override void OnParametersSet()
        {
            if (XAxis != null)
            {
                XAxis.TitleStyle = this;
                XAxis.Refresh();
            }
        }
    }

    public class ChartAxisMajorGridLines : ComponentBase
    {
        [CascadingParameter]
        private ChartPrimaryXAxis XAxis { get; set; }

        [CascadingParameter]
        private ChartPrimaryYAxis YAxis { get; set; }

        /// <summary>
        /// Only the Y axis reads Width in this stub, and X-axis grid lines are never drawn.
        /// Syncfusion also draws X-axis grid lines unless their width is 0.
        /// </summary>
        [Parameter]
        public double Width { get; set; } = 1;

        protected override void OnParametersSet()
        {
            if (XAxis != null)
            {
                XAxis.MajorGridLines = this;
                XAxis.Refresh();
            }

            if (YAxis != null)
            {
                YAxis.MajorGridLines = this;
                YAxis.Refresh();
            }
        }
    }

    /// <summary>
    /// The stand-in draws no minor ticks, so the width is only kept.
    /// </summary>
    public class ChartAxisMinorTickLines : ComponentBase
    {
        [Parameter]
        public double Width { get; set; }
    }
}
