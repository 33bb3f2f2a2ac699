// Stand-in plumbing for Syncfusion.Blazor.Charts: reads the points of a series' data source by reflection and redraws the chart drawing on its own.
using System.Collections;
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Charts
{
    /// <summary>
    /// One point of a series: X and Y read from the data source's XName and YName properties.
    /// </summary>
    internal sealed class ChartPointData
    {
        public object X { get; init; }
        public double Y { get; init; }
        public string Colour { get; init; }
        public string Label { get; init; }
        public int Index { get; init; }
    }

    internal static class ChartData
    {
        public static readonly string[] Palette = { "#00bdae", "#404041", "#357cd2", "#e56590", "#f8b883", "#70ad47", "#dd8abd", "#7f84e8", "#7bb4eb", "#ea7a57" };

        public static object Read(object item, string name)
        {
            if (item == null || string.IsNullOrEmpty(name))
            {
                return null;
            }

            if (item is IDictionary dictionary)
            {
                return dictionary.Contains(name) ? dictionary[name] : null;
            }

            return item.GetType().GetProperty(name)?.GetValue(item);
        }

        public static double ToDouble(object value)
        {
            if (value == null)
            {
                return 0;
            }

            if (value is DateTime date)
            {
                return date.Ticks;
            }

            try
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static List<ChartPointData> Points(object dataSource, string xName, string yName, string colourName, string labelName)
        {
            var points = new List<ChartPointData>();
            if (dataSource is not IEnumerable items)
            {
                return points;
            }

            var index = 0;
            foreach (var item in items)
            {
                points.Add(new ChartPointData
                {
                    X = Read(item, xName),
                    Y = ToDouble(Read(item, yName)),
                    Colour = Read(item, colourName)?.ToString(),
                    Label = Read(item, labelName)?.ToString(),
                    Index = index
                });
                index++;
            }

            return points;
        }

        public static string Number(double value) => value.ToString("0.###", CultureInfo.InvariantCulture);

        /// <summary>
        /// "80%" gives 0.8; a plain number is read as a fraction or a percentage above 1.
        /// </summary>
        public static double Fraction(string value, double fallback)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return fallback;
            }

            var text = value.Trim().TrimEnd('%');
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
            {
                return fallback;
            }

            return value.Contains('%') || number > 1 ? number / 100 : number;
        }

        /// <summary>
        /// A CSS length: a bare number is taken as pixels.
        /// </summary>
        public static string Css(string value, string fallback)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return fallback;
            }

            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? value + "px" : value;
        }
    }

    /// <summary>
    /// Holds the drawing of a chart, so that settings children can have it redrawn without
    /// re-rendering themselves.
    /// </summary>
    internal sealed class ChartSurface : ComponentBase
    {
        [Parameter]
        public RenderFragment Content { get; set; }

        public void Refresh() => _ = InvokeAsync(StateHasChanged);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, Content);
        }
    }
}
