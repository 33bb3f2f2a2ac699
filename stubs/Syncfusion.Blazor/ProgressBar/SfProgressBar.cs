// Stand-in for Syncfusion.Blazor.ProgressBar.SfProgressBar: shows its value between Minimum and Maximum as a ring, with its annotations in the middle.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.ProgressBar
{
    /// <summary>
    /// Only Circular exists here and a ring is always drawn; Syncfusion's ProgressType also has
    /// Linear, its default, which draws a horizontal bar.
    /// </summary>
    public enum ProgressType
    {
        Circular
    }

    public class SfProgressBar : ComponentBase
    {
        [Parameter]
        public ProgressType Type { get; set; }

        [Parameter]
        public double Value { get; set; }

        [Parameter]
        public double Minimum { get; set; }

        [Parameter]
        public double Maximum { get; set; } = 100;

        [Parameter]
        public string Width { get; set; }

        [Parameter]
        public string Height { get; set; }

        [Parameter]
        public string ProgressColor { get; set; }

        [Parameter]
        public double TrackThickness { get; set; } = 4;

        [Parameter]
        public double ProgressThickness { get; set; } = 4;

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        internal List<ProgressBarAnnotation> Annotations { get; } = new();

        internal void Refresh() => _ = InvokeAsync(StateHasChanged);

        private double Share => Maximum <= Minimum ? 0 : Math.Clamp((Value - Minimum) / (Maximum - Minimum), 0, 1);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var colour = ProgressColor ?? "#3f51b5";
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "e-progressbar");
            builder.AddAttribute(2, "role", "progressbar");
            builder.AddAttribute(3, "aria-valuemin", Minimum);
            builder.AddAttribute(4, "aria-valuemax", Maximum);
            builder.AddAttribute(5, "aria-valuenow", Value);
            builder.AddAttribute(6, "style", $"position: relative; display: inline-block; width: {Width ?? "100%"}; height: {Height ?? "100px"};");

            // The ring is drawn in a 100 by 100 box; the progress arc starts at the top and runs clockwise.
            var radius = 50 - Math.Max(TrackThickness, ProgressThickness);
            var circumference = 2 * Math.PI * radius;
            builder.OpenElement(7, "svg");
            builder.AddAttribute(8, "viewBox", "0 0 100 100");
            builder.AddAttribute(9, "width", "100%");
            builder.AddAttribute(10, "height", "100%");
            builder.OpenElement(11, "circle");
            builder.AddAttribute(12, "cx", "50");
            builder.AddAttribute(13, "cy", "50");
            builder.AddAttribute(14, "r", Format(radius));
            builder.AddAttribute(15, "fill", "none");
            builder.AddAttribute(16, "stroke", "#e0e0e0");
            builder.AddAttribute(17, "stroke-width", Format(TrackThickness));
            builder.CloseElement();
            builder.OpenElement(18, "circle");
            builder.AddAttribute(19, "cx", "50");
            builder.AddAttribute(20, "cy", "50");
            builder.AddAttribute(21, "r", Format(radius));
            builder.AddAttribute(22, "fill", "none");
            builder.AddAttribute(23, "stroke", colour);
            builder.AddAttribute(24, "stroke-width", Format(ProgressThickness));
            builder.AddAttribute(25, "stroke-dasharray", $"{Format(circumference * Share)} {Format(circumference)}");
            builder.AddAttribute(26, "transform", "rotate(-90 50 50)");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenComponent<CascadingValue<SfProgressBar>>(31);
            builder.AddComponentParameter(32, "Value", this);
            builder.AddComponentParameter(33, "IsFixed", true);
            builder.AddComponentParameter(34, "ChildContent", ChildContent);
            builder.CloseComponent();

            foreach (var annotation in Annotations)
            {
                builder.OpenElement(35, "div");
                builder.AddAttribute(36, "class", "e-progressbar-annotation");
                builder.AddAttribute(37, "style", "position: absolute; left: 50%; top: 50%; transform: translate(-50%, -50%);");
                builder.AddContent(38, annotation.ContentTemplate);
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        private static string Format(double value) => value.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The stand-in does not animate, so these are only kept.
    /// </summary>
    public class ProgressBarAnimation : ComponentBase
    {
        [Parameter]
        public bool Enable { get; set; }

        [Parameter]
        public int Duration { get; set; }

        [Parameter]
        public int Delay { get; set; }
    }

    public class ProgressBarAnnotations : ComponentBase
    {
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, ChildContent);
        }
    }

    /// <summary>
    /// Its content is shown in the middle of the progress bar.
    /// </summary>
    public class ProgressBarAnnotation : ComponentBase, IDisposable
    {
        [CascadingParameter]
        private SfProgressBar ProgressBar { get; set; }

        [Parameter]
        public RenderFragment ContentTemplate { get; set; }

        protected override void OnInitialized()
        {
            if (ProgressBar != null)
            {
                ProgressBar.Annotations.Add(this);
                ProgressBar.Refresh();
            }
        }

        public void Dispose()
        {
            if (ProgressBar != null && ProgressBar.Annotations.Remove(this))
            {
                ProgressBar.Refresh();
            }
        }
    }
}
