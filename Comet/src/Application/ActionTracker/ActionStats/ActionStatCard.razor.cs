/*
 * Blazor card component that takes a status name, its action count and percentage, chart data and
 * a click callback from its parent as parameters, and computes nothing itself.
 */
using Comet.Model.Models.ActionStatusChart;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Charts;

namespace Comet.Application.ActionTracker.ActionStats;

[Layout(typeof(MainLayout))]
public partial class ActionStatCard : ComponentBase
{
    [Parameter]
    public string Status { get; set; }

    [Parameter]
    public int ActionCount { get; set; }

    [Parameter]
    public double StatusPercentage { get; set; }

    [Parameter]
    public IEnumerable<ActionStatusChartModel> ChartData { get; set; }

    [Parameter]
    public EventCallback OnClick { get; set; }
}
