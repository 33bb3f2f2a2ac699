/*
 * Code-behind for the action tracker page, which hands loading and Excel export to an injected
 * view model and redraws whenever that view model raises PropertyChanged.
 */
using Comet.Common;
using Comet.Common.Constants;
using Comet.Model.Action;
using Comet.Services;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Navigations;

namespace Comet.Application.ActionTracker;

[Route("/actiontracker")]
[Layout(typeof(MainLayout))]
[HasPermission(Permissions.ActionTrackerPermissions.All)]
public partial class ActionsDashboard
{
    private SfGrid<ActionTableRowModel> table;
    [Inject] private ActionsDashboardViewModel ViewModel { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Subscribing before InitAsync means changes raised during initialization also cause a
        // redraw; InvokeAsync runs the redraw on the renderer's context.
        ViewModel.PropertyChanged += (sender, e) => InvokeAsync(StateHasChanged);
        await ViewModel.InitAsync();
    }

    /// <summary>
    /// Export gets a service wrapping the grid plus its columns.
    /// </summary>
    private Task OnToolbarClickAsync() =>
        ViewModel.ExportToExcelAsync(new SfGridExcelExportService<ActionTableRowModel>(table), table.Columns);

    /// <summary>
    /// Every change runs a new grid search with the typed value.
    /// </summary>
    private async Task SearchValueChange(ChangedEventArgs args) => await table.SearchAsync(args.Value);
}
