// Stand-in for Syncfusion.Blazor.Charts.SfAccumulationChart: draws its series as pie or ring slices in a small SVG and raises OnPointClick for a clicked slice.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Syncfusion.Blazor.Charts
{
    public class SfAccumulationChart : ComponentBase
    {
        private ChartSurface surface;

        [Parameter]
        public string Width { get; set; }

        [Parameter]
        public string Height { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        internal AccumulationChartEvents Events { get; set; }

        internal AccumulationChartLegendSettings Legend { get; set; }

        internal AccumulationChartTooltipSettings Tooltip { get; set; }

        internal List<AccumulationChartSeries> Series { get; } = new();

        internal List<AccumulationChartAnnotation> Annotations { get; } = new();

        internal void Refresh() => this.surface?.Refresh();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "e-accumulationchart");
            builder.AddAttribute(2, "style", $"position: relative; width: {ChartData.Css(Width, "100%")}; height: {ChartData.Css(Height, "300px")};");
            builder.OpenComponent<CascadingValue<SfAccumulationChart>>(3);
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

        private void OnPointClick(ChartPointData point)
        {
            Events?.OnPointClick?.Invoke(new AccumulationPointEventArgs
            {
                Point = new AccumulationPoints { X = point.X, Y = point.Y }
            });
        }

        private void Draw(RenderTreeBuilder builder)
        {
            var series = Series.FirstOrDefault();
            var points = series == null
                ? new List<ChartPointData>()
                : ChartData.Points(series.DataSource, series.XName, series.YName, series.PointColorMapping, series.DataLabel?.Name);
            var legend = Legend?.Visible == true;
            // Top falls to the default here, so a legend set to Top draws below the slices,
            // whereas Syncfusion draws it above them.
            var direction = Legend?.Position switch
            {
                LegendPosition.Left => "row-reverse",
                LegendPosition.Right => "row",
                _ => "column"
            };

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", $"display: flex; flex-direction: {direction}; align-items: center; width: 100%; height: 100%;");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "style", "position: relative; flex: 1 1 auto; height: 100%; min-width: 0; min-height: 0;");
            DrawSlices(builder, series, points);
            DrawAnnotations(builder);
            builder.CloseElement();

            if (legend)
            {
                builder.OpenElement(4, "ul");
                builder.AddAttribute(5, "class", "e-accumulationchart-legend");
                builder.AddAttribute(6, "style", "list-style: none; margin: 0; padding: 4px; font-size: 12px;");
                foreach (var point in points)
                {
                    builder.OpenElement(7, "li");
                    builder.OpenElement(8, "span");
                    builder.AddAttribute(9, "style", $"display: inline-block; width: 10px; height: 10px; margin-right: 4px; background: {Colour(point)};");
                    builder.CloseElement();
                    builder.AddContent(10, point.X?.ToString());
                    builder.CloseElement();
                }

                builder.CloseElement();
            }

            builder.CloseElement();
        }

        private static string Colour(ChartPointData point) => point.Colour ?? ChartData.Palette[point.Index % ChartData.Palette.Length];

        private void DrawSlices(RenderTreeBuilder builder, AccumulationChartSeries series, List<ChartPointData> points)
        {
            const double centre = 50;
            var labels = series?.DataLabel?.Visible == true;
            var radius = 40 * ChartData.Fraction(series?.Radius, 1) / (labels ? 1.25 : 1);
            var inner = radius * ChartData.Fraction(series?.InnerRadius, 0);
            var total = points.Where(p => p.Y > 0).Sum(p => p.Y);

            builder.OpenElement(0, "svg");
            builder.AddAttribute(1, "viewBox", "0 0 100 100");
            builder.AddAttribute(2, "width", "100%");
            builder.AddAttribute(3, "height", "100%");

            var start = -Math.PI / 2;
            foreach (var point in points.Where(p => p.Y > 0))
            {
                // A slice of the whole ring is drawn as just under a full turn, so its arc has two distinct ends.
                var sweep = Math.Min(point.Y / total, 0.99999) * 2 * Math.PI;
                var end = start + sweep;
                builder.OpenElement(4, "path");
                builder.AddAttribute(5, "d", SlicePath(centre, radius, inner, start, end));
                builder.AddAttribute(6, "fill", Colour(point));
                builder.AddAttribute(7, "style", "cursor: pointer;");
                builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnPointClick(point)));
                // The tooltip here is only an SVG title, which the browser shows as hover text,
                // not the tooltip Syncfusion draws itself.
                if (Tooltip?.Enable == true)
                {
                    builder.OpenElement(9, "title");
                    builder.AddContent(10, $"{point.X}: {ChartData.Number(point.Y)}");
                    builder.CloseElement();
                }

                builder.CloseElement();

                if (labels)
                {
                    var middle = start + sweep / 2;
                    var at = radius + 4;
                    builder.OpenElement(11, "text");
                    builder.AddAttribute(12, "x", ChartData.Number(centre + at * Math.Cos(middle)));
                    builder.AddAttribute(13, "y", ChartData.Number(centre + at * Math.Sin(middle)));
                    builder.AddAttribute(14, "text-anchor", Math.Cos(middle) >= 0 ? "start" : "end");
                    builder.AddAttribute(15, "font-size", "5");
                    builder.AddAttribute(16, "font-family", series.DataLabel.Font?.FontFamily ?? "inherit");
                    builder.AddContent(17, point.Label ?? ChartData.Number(point.Y));
                    builder.CloseElement();
                }

                start = end;
            }

            builder.CloseElement();
        }

        private static string SlicePath(double centre, double radius, double inner, double start, double end)
        {
            var large = end - start > Math.PI ? 1 : 0;
            string P(double r, double angle) => $"{ChartData.Number(centre + r * Math.Cos(angle))} {ChartData.Number(centre + r * Math.Sin(angle))}";
            if (inner <= 0)
            {
                return $"M {ChartData.Number(centre)} {ChartData.Number(centre)} L {P(radius, start)} A {ChartData.Number(radius)} {ChartData.Number(radius)} 0 {large} 1 {P(radius, end)} Z";
            }

            return $"M {P(radius, start)} A {ChartData.Number(radius)} {ChartData.Number(radius)} 0 {large} 1 {P(radius, end)} "
                + $"L {P(inner, end)} A {ChartData.Number(inner)} {ChartData.Number(inner)} 0 {large} 0 {P(inner, start)} Z";
        }

        private void DrawAnnotations(RenderTreeBuilder builder)
        {
            foreach (var annotation in Annotations)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "e-accumulationchart-annotation");
                builder.AddAttribute(2, "style", $"position: absolute; left: {ChartData.Css(annotation.X, "50%")}; top: {ChartData.Css(annotation.Y, "50%")}; transform: translate(-50%, -50%); pointer-events: none;");
                builder.AddContent(3, annotation.ContentTemplate);
                builder.CloseElement();
            }
        }
    }
}
