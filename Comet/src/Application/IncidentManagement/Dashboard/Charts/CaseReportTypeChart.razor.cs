/*
 * Blazor chart component that passes start-up and clicked chart points to an injected view model,
 * re-rendering on each of its PropertyChanged events.
 */
using Comet.Shared;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.IncidentManagement.Dashboard.Charts;

[Layout(typeof(MainLayout))]
public partial class CaseReportTypeChart : IDisposable
{
    [Inject] private CaseReportTypeChartViewModel ViewModel { get; set; }

    protected override void OnInitialized()
    {
        ViewModel.PropertyChanged += (sender, e) => { InvokeAsync(StateHasChanged); };
        ViewModel.Init();
    }

    public void HandlePointClick(Syncfusion.Blazor.Charts.AccumulationPointEventArgs args)
    {
        // The clicked point's X value is sent as the filter text.
        ViewModel.SetCaseFilter(args.Point.X.ToString());
    }

    public void Dispose()
    {
        ViewModel?.Dispose();
    }
}
