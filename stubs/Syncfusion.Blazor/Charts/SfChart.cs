// Stand-in for Syncfusion.Blazor.Charts.SfChart: draws its column series as bars in a small SVG, one band per X value.
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Charts
{
    public class SfChart : ComponentBase
    {
        private const double ViewWidth = 600;
        private const double ViewHeight = 300;
        private const double Left = 50;
        private const double Right = 10;
        private const double Top = 10;
        private const double Bottom = 40;

        private ChartSurface surface;

        [Parameter]
        public string Width { get; set; }

        [Parameter]
        public string Height { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        internal ChartPrimaryXAxis XAxis { get; set; }

        internal ChartPrimaryYAxis YAxis { get; set; }

        internal ChartTooltipSettings Tooltip { get; set; }

        internal List<ChartSeries> Series { get; } = new();

        internal void Refresh() => this.surface?.Refresh();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "e-chart");
            builder.AddAttribute(2, "style", $"position: relative; width: {ChartData.Css(Width, "100%")}; height: {ChartData.Css(Height, "300px")};");
            builder.OpenComponent<CascadingValue<SfChart>>(3);
            builder.AddComponentParameter(4, "Value", this);
            builder.AddComponentParameter(5, "IsFixed", true);
            builder.AddComponentParameter(6, "ChildContent", ChildContent);
            builder.CloseComponent();
            builder.OpenComponent<ChartSurface>(7);
            builder.AddComponentParameter(8, "Content", (RenderFragment)Draw);
            builder.AddComponentReferenceCapture(9, value => this.surface = (ChartSurface)value);
            builder.CloseComponent();
            builder.CloseElement();
        }

        private string Category(object x)
        {
            if (x is DateTime date && !string.IsNullOrEmpty(XAxis?.Format))
            {
                return date.ToString(XAxis.Format, CultureInfo.CurrentCulture);
            }

            return x?.ToString() ?? string.Empty;
        }

        private void Draw(RenderTreeBuilder builder)
        {
            var series = Series.Select(s => (Series: s, Points: ChartData.Points(s.DataSource, s.XName, s.YName, s.PointColorMapping, null))).ToList();
            var categories = series.SelectMany(s => s.Points).Select(p => Category(p.X)).Distinct().ToList();
            var max = Math.Max(series.SelectMany(s => s.Points).Select(p => p.Y).DefaultIfEmpty(0).Max(), 0);
            var interval = YAxis?.Interval > 0 ? YAxis.Interval : NiceInterval(max);
            var top = max <= 0 ? interval : Math.Ceiling(max / interval) * interval;
            var plotWidth = ViewWidth - Left - Right;
            var plotHeight = ViewHeight - Top - Bottom;
            var labelFont = XAxis?.LabelStyle?.FontFamily ?? "inherit";

            builder.OpenElement(0, "svg");
            builder.AddAttribute(1, "viewBox", $"0 0 {ViewWidth} {ViewHeight}");
            builder.AddAttribute(2, "width", "100%");
            builder.AddAttribute(3, "height", "100%");
            builder.AddAttribute(4, "preserveAspectRatio", "xMidYMid meet");

            // Value axis: a tick and label per interval, with grid lines unless their width is 0.
            var showYGrid = YAxis?.MajorGridLines?.Width != 0;
            for (var value = 0d; value <= top + interval / 2; value += interval)
            {
                var y = Top + plotHeight - value / top * plotHeight;
                builder.OpenRegion(5);
                if (showYGrid)
                {
                    builder.OpenElement(0, "line");
                    builder.AddAttribute(1, "x1", ChartData.Number(Left));
                    builder.AddAttribute(2, "x2", ChartData.Number(Left + plotWidth));
                    builder.AddAttribute(3, "y1", ChartData.Number(y));
                    builder.AddAttribute(4, "y2", ChartData.Number(y));
                    builder.AddAttribute(5, "stroke", "#e0e0e0");
                    builder.CloseElement();
                }

                builder.OpenElement(6, "text");
                builder.AddAttribute(7, "x", ChartData.Number(Left - 5));
                builder.AddAttribute(8, "y", ChartData.Number(y + 4));
                builder.AddAttribute(9, "text-anchor", "end");
                builder.AddAttribute(10, "font-size", "11");
                builder.AddAttribute(11, "font-family", YAxis?.LabelStyle?.FontFamily ?? "inherit");
                builder.AddContent(12, ChartData.Number(value));
                builder.CloseElement();
                builder.CloseRegion();
            }

            builder.OpenElement(6, "line");
            builder.AddAttribute(7, "x1", ChartData.Number(Left));
            builder.AddAttribute(8, "x2", ChartData.Number(Left + plotWidth));
            builder.AddAttribute(9, "y1", ChartData.Number(Top + plotHeight));
            builder.AddAttribute(10, "y2", ChartData.Number(Top + plotHeight));
            builder.AddAttribute(11, "stroke", "#9e9e9e");
            builder.CloseElement();

            // One band per category; each series takes its share of the band's column width.
            var band = categories.Count == 0 ? plotWidth : plotWidth / categories.Count;
            for (var c = 0; c < categories.Count; c++)
            {
                builder.OpenRegion(12);
                var bandLeft = Left + c * band;
                builder.OpenElement(0, "text");
                builder.AddAttribute(1, "x", ChartData.Number(bandLeft + band / 2));
                builder.AddAttribute(2, "y", ChartData.Number(Top + plotHeight + 15));
                builder.AddAttribute(3, "text-anchor", "middle");
                builder.AddAttribute(4, "font-size", "11");
                builder.AddAttribute(5, "font-family", labelFont);
                builder.AddContent(6, categories[c]);
                builder.CloseElement();

                for (var s = 0; s < series.Count; s++)
                {
                    var (chartSeries, points) = series[s];
                    var columnWidth = chartSeries.ColumnWidth > 0 ? chartSeries.ColumnWidth : 0.7;
                    var slot = band * columnWidth / series.Count;
                    var barWidth = slot * (1 - Math.Clamp(chartSeries.ColumnSpacing, 0, 0.9));
                    var x = bandLeft + band * (1 - columnWidth) / 2 + s * slot + (slot - barWidth) / 2;
                    foreach (var point in points.Where(p => Category(p.X) == categories[c]))
                    {
                        // Negative Y values become zero-height bars in this stub, and the axis
                        // never goes below 0. Syncfusion draws negative columns below the zero
                        // line.
                        var height = top <= 0 ? 0 : Math.Max(point.Y, 0) / top * plotHeight;
                        builder.OpenElement(7, "rect");
                        builder.AddAttribute(8, "x", ChartData.Number(x));
                        builder.AddAttribute(9, "y", ChartData.Number(Top + plotHeight - height));
                        builder.AddAttribute(10, "width", ChartData.Number(barWidth));
                        builder.AddAttribute(11, "height", ChartData.Number(height));
                        builder.AddAttribute(12, "fill", point.Colour ?? ChartData.Palette[s % ChartData.Palette.Length]);
                        // As in the accumulation stub, the tooltip is only an SVG title shown as
                        // browser hover text, not Syncfusion's own drawn tooltip.
                        if (Tooltip?.Enable == true)
                        {
                            builder.OpenElement(13, "title");
                            builder.AddContent(14, $"{categories[c]}: {ChartData.Number(point.Y)}");
                            builder.CloseElement();
                        }

                        builder.CloseElement();
                    }
                }

                builder.CloseRegion();
            }

            if (!string.IsNullOrEmpty(XAxis?.Title))
            {
                builder.OpenElement(15, "text");
                builder.AddAttribute(16, "x", ChartData.Number(Left + plotWidth / 2));
                builder.AddAttribute(17, "y", ChartData.Number(ViewHeight - 5));
                builder.AddAttribute(18, "text-anchor", "middle");
                builder.AddAttribute(19, "font-size", "12");
                builder.AddAttribute(20, "font-family", XAxis.TitleStyle?.FontFamily ?? "inherit");
                builder.AddContent(21, XAxis.Title);
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// About five steps of 1, 2 or 5 times a power of ten.
        /// </summary>
        private static double NiceInterval(double max)
        {
            if (max <= 0)
            {
                return 1;
            }

            var raw = max / 5;
            var power = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            var step = raw / power;
            return (step <= 1 ? 1 : step <= 2 ? 2 : step <= 5 ? 5 : 10) * power;
        }
    }
}
