/*
 * Shows monthly hours worked as a column chart inside a card. The view model is injected, and a
 * PropertyChanged handler is attached before Init subscribes it to the hours stream. Each list it
 * publishes makes the component re-render through InvokeAsync. BuildRenderTree nests card, card
 * content and chart, and RenderChartContent supplies the axes and the single series.
 * RenderHiddenGridLines is shared by both axes, and each call is wrapped in a region so that its
 * own sequence numbers start again from zero.
 */
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Charts;
namespace Comet.Application.IncidentManagement.Admin.HoursWorked.HoursWorkedChart;

[Layout(typeof(MainLayout))]
public class HoursWorkedChart : ComponentBase, IDisposable
{
    [Inject]
    private HoursWorkedChartViewModel? ViewModel { get; set; }

    [Parameter]
    public string? SelectedYear { get; set; }

    protected override void OnInitialized()
    {
        // The handler may run on whatever thread the view model's change comes from, so
        // StateHasChanged is routed through InvokeAsync onto the renderer's context. It is
        // attached before Init, so a value delivered during subscription already causes a
        // re-render.
        ViewModel!.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
        ViewModel!.Init();
    }

    public void Dispose()
    {
        // Disposing the view model ends its subscription to the service, and the null-conditional
        // guards against an injection that never happened.
        ViewModel?.Dispose();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SfCard>(0);
        builder.AddAttribute(1, "CssClass", "h-100");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(cardBuilder =>
        {
            cardBuilder.OpenComponent<CardContent>(0);
            cardBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenComponent<SfChart>(0);
                contentBuilder.AddAttribute(1, "Height", "100%");
                contentBuilder.AddAttribute(2, "Width", "100%");
                // The chart's children (axes and series) come from RenderChartContent, passed as a
                // method-group RenderFragment.
                contentBuilder.AddAttribute(3, "ChildContent", (RenderFragment)RenderChartContent);
                contentBuilder.CloseComponent();
            }));
            cardBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderChartContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ChartPrimaryXAxis>(0);
        builder.AddAttribute(1, "Title", SelectedYear);
        // With DateTimeCategory every distinct date is its own category, and "MMM" labels it with
        // the abbreviated month name, e.g. a point dated 2024-03-01 shows as "Mar".
        builder.AddAttribute(2, "Format", "MMM");
        builder.AddAttribute(3, "ValueType", Syncfusion.Blazor.Charts.ValueType.DateTimeCategory);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(axisBuilder =>
        {
            axisBuilder.OpenComponent<ChartAxisLabelStyle>(0);
            axisBuilder.AddAttribute(1, "FontFamily", "Helvetica");
            axisBuilder.CloseComponent();

            // Sequence numbers keep rising (0, 2, 4) within this lambda so that each frame at a
            // given source position keeps the same number on every render.
            axisBuilder.OpenComponent<ChartAxisTitleStyle>(2);
            axisBuilder.AddAttribute(3, "FontFamily", "Helvetica");
            axisBuilder.CloseComponent();

            // The region lets RenderHiddenGridLines use its own numbers 0–3 without clashing with
            // the 0–3 already used here.
            axisBuilder.OpenRegion(4);
            RenderHiddenGridLines(axisBuilder);
            axisBuilder.CloseRegion();
        }));
        builder.CloseComponent();

        builder.OpenComponent<ChartPrimaryYAxis>(5);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(axisBuilder =>
        {
            axisBuilder.OpenComponent<ChartAxisLabelStyle>(0);
            axisBuilder.AddAttribute(1, "FontFamily", "Helvetica");
            axisBuilder.CloseComponent();

            axisBuilder.OpenRegion(2);
            RenderHiddenGridLines(axisBuilder);
            axisBuilder.CloseRegion();
        }));
        builder.CloseComponent();

        builder.OpenComponent<ChartSeriesCollection>(7);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(seriesBuilder =>
        {
            seriesBuilder.OpenComponent<ChartSeries>(0);
            // TotalHoursWorked is null until the service first emits. The cast to
            // IEnumerable<object> relies on covariance of the reference-typed list.
            seriesBuilder.AddAttribute(1, "DataSource", (IEnumerable<object>)ViewModel!.TotalHoursWorked);
            // XName and YName are property names looked up on each data item, so they must match
            // the members of HoursWorkedChartDataModel; renaming those properties breaks the
            // mapping without a compile error.
            seriesBuilder.AddAttribute(2, "XName", "Month");
            seriesBuilder.AddAttribute(3, "YName", "TotalHoursWorked");
            seriesBuilder.AddAttribute(4, "Type", ChartSeriesType.Column);
            seriesBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Setting Width to 0 hides the major grid lines and minor tick lines of whichever axis this is
    /// rendered into. Callers must open a region first because the numbers here restart at 0.
    /// </summary>
    private static void RenderHiddenGridLines(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ChartAxisMajorGridLines>(0);
        builder.AddAttribute(1, "Width", 0d);
        builder.CloseComponent();

        builder.OpenComponent<ChartAxisMinorTickLines>(2);
        builder.AddAttribute(3, "Width", 0d);
        builder.CloseComponent();
    }
}
