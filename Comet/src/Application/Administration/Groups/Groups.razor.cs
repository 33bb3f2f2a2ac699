/*
 * Renders the admin page that lists groups in a Syncfusion grid and is open only to holders of the
 * group-management permission. An injected view model does the work: the component loads it on
 * initialization, re-renders whenever it raises PropertyChanged, passes it the grid reference and
 * forwards the export action to it.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Comet.Shared;
using Comet.Model.Group;
using Comet.Services;
using Comet.DialogSystem;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using Comet.Common;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Syncfusion.Blazor.Popups;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Inputs;

namespace Comet.Application.Administration.Groups;

[HasPermission(Permissions.InvestigatePermissions.ManageInvestigationsGroups)]
[Layout(typeof(AdminLayout))]
[Route("/admin/groups")]
public partial class Groups
{
    /// <summary>
    /// Main View Model for the page.
    /// </summary>
    [Inject] private GroupsViewModel ViewModel { get; set; } = default!;

    private SfGrid<GroupModel> tableGrid = default!;

    protected override async Task OnInitializedAsync()
    {
        // StateHasChanged runs through InvokeAsync on the component's dispatcher, so the re-render
        // still works when the event is raised off the render thread.
        ViewModel.PropertyChanged += async (_, _) => await InvokeAsync(StateHasChanged);

        await ViewModel.InitAsync();
    }

    protected override void OnParametersSet()
    {
        // This runs on every parameter update, so the view model gets the current grid reference
        // again each time.
        ViewModel.SetPageReferences(tableGrid);
    }

    public void Dispose()
    {
        ViewModel.Dispose();
    }

    /// <summary>
    /// A new export service wraps the grid on each click, and the view model runs the Excel export.
    /// </summary>
    private Task OnToolbarClickAsync() =>
        ViewModel.ExportToExcelAsync(new SfGridExcelExportService<GroupModel>(tableGrid));
}
