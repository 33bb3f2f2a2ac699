// Stand-in for the settings children of Syncfusion.Blazor.Charts.SfAccumulationChart: events, annotations, legend, tooltip, series, data labels and animation.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Charts
{
    public class AccumulationChartEvents : ComponentBase
    {
        [CascadingParameter]
        private SfAccumulationChart Chart { get; set; }

        /// <summary>
        /// Raised when a slice is clicked.
        /// </summary>
        [Parameter]
        public Action<AccumulationPointEventArgs> OnPointClick { get; set; }

        protected override void OnInitialized()
        {
            if (Chart != null)
            {
                Chart.Events = this;
            }
        }
    }

    public class AccumulationChartAnnotations : ComponentBase
    {
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, ChildContent);
        }
    }

    /// <summary>
    /// Its content is drawn over the chart, centred on X and Y.
    /// </summary>
    public class AccumulationChartAnnotation : ComponentBase, IDisposable
    {
        [CascadingParameter]
        private SfAccumulationChart Chart { get; set; }

        [Parameter]
        public string X { get; set; }

        [Parameter]
        public string Y { get; set; }

        /// <summary>
        /// CoordinateUnits and Region are never read in this stub, so X and Y always go straight to
        /// CSS left and top. Syncfusion instead reads them as pixels or data points according to
        /// these settings.
        /// </summary>
        [Parameter]
        public Units CoordinateUnits { get; set; }

        [Parameter]
        public Regions Region { get; set; }

        [Parameter]
        public RenderFragment ContentTemplate { get; set; }

        protected override void OnInitialized() => Chart?.Annotations.Add(this);

        protected override void OnParametersSet() => Chart?.Refresh();

        public void Dispose()
        {
            if (Chart != null && Chart.Annotations.Remove(this))
            {
                Chart.Refresh();
            }
        }
    }

    public class AccumulationChartLegendSettings : ComponentBase
    {
        [CascadingParameter]
        private SfAccumulationChart Chart { get; set; }

        [Parameter]
        public bool Visible { get; set; } = true;

        [Parameter]
        public LegendPosition Position { get; set; } = LegendPosition.Bottom;

        /// <summary>
        /// The stand-in legend never hides slices, so this is only kept.
        /// </summary>
        [Parameter]
        public bool ToggleVisibility { get; set; }

        [Parameter]
        public Syncfusion.Blazor.TextWrap TextWrap { get; set; }

        protected override void OnParametersSet()
        {
            if (Chart != null)
            {
                Chart.Legend = this;
                Chart.Refresh();
            }
        }
    }

    public class AccumulationChartTooltipSettings : ComponentBase
    {
        [CascadingParameter]
        private SfAccumulationChart Chart { get; set; }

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

    public class AccumulationChartSeriesCollection : ComponentBase
    {
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, ChildContent);
        }
    }

    public class AccumulationChartSeries : ComponentBase, IDisposable
    {
        [CascadingParameter]
        private SfAccumulationChart Chart { get; set; }

        /// <summary>
        /// Any enumerable; each item's XName and YName properties give a slice.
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
        public string Radius { get; set; }

        /// <summary>
        /// A share of Radius; set, the series draws as a ring.
        /// </summary>
        [Parameter]
        public string InnerRadius { get; set; }

        /// <summary>
        /// Explode is never read, so clicking never pulls a slice out in this stub. Syncfusion
        /// explodes the clicked slice when this is true.
        /// </summary>
        [Parameter]
        public bool Explode { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        internal AccumulationDataLabelSettings DataLabel { get; set; }

        internal void Refresh() => Chart?.Refresh();

        protected override void OnInitialized() => Chart?.Series.Add(this);

        protected override void OnParametersSet() => Chart?.Refresh();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<AccumulationChartSeries>>(0);
            builder.AddComponentParameter(1, "Value", this);
            builder.AddComponentParameter(2, "IsFixed", true);
            builder.AddComponentParameter(3, "ChildContent", ChildContent);
            builder.CloseComponent();
        }

        public void Dispose()
        {
            if (Chart != null && Chart.Series.Remove(this))
            {
                Chart.Refresh();
            }
        }
    }

    /// <summary>
    /// Visible labels show each point's Name property (or its Y value) beside its slice.
    /// </summary>
    public class AccumulationDataLabelSettings : ComponentBase
    {
        [CascadingParameter]
        private AccumulationChartSeries Series { get; set; }

        [Parameter]
        public bool Visible { get; set; }

        [Parameter]
        public string Name { get; set; }

        /// <summary>
        /// Position is never read, so labels always sit just outside their slice in this stub.
        /// Syncfusion places them inside or outside as set.
        /// </summary>
        [Parameter]
        public AccumulationLabelPosition Position { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        internal AccumulationChartDataLabelFont Font { get; set; }

        internal void Refresh() => Series?.Refresh();

        protected override void OnParametersSet()
        {
            if (Series != null)
            {
                Series.DataLabel = this;
                Series.Refresh();
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<AccumulationDataLabelSettings>>(0);
            builder.AddComponentParameter(1, "Value", this);
            builder.AddComponentParameter(2, "IsFixed", true);
            builder.AddComponentParameter(3, "ChildContent", ChildContent);
            builder.CloseComponent();
        }
    }

    public class AccumulationChartDataLabelFont : ComponentBase
    {
        [CascadingParameter]
        private AccumulationDataLabelSettings DataLabel { get; set; }

        [Parameter]
        public string FontFamily { get; set; }

        /// <summary>
        /// Size is never read, so labels always draw at a fixed size in this stub. Syncfusion uses
        /// this size.
        /// </summary>
        [Parameter]
        public string Size { get; set; }

        protected override void OnParametersSet()
        {
            if (DataLabel != null)
            {
                DataLabel.Font = this;
                DataLabel.Refresh();
            }
        }
    }

    /// <summary>
    /// The stand-in draws labels without connector lines, so these are only kept.
    /// </summary>
    public class AccumulationChartConnector : ComponentBase
    {
        [Parameter]
        public ConnectorType Type { get; set; }

        [Parameter]
        public string Length { get; set; }
    }

    /// <summary>
    /// The stand-in does not animate, so this is only kept.
    /// </summary>
    public class AccumulationChartAnimation : ComponentBase
    {
        [Parameter]
        public bool Enable { get; set; }
    }
}
