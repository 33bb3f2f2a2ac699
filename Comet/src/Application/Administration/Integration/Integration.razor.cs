/*
 * Code-behind for the admin integration page, gated by the role admin permission, which relays its
 * work to an injected IntegrationViewModel. It re-renders on any view-model property change,
 * starts the view model on init, forwards expanded grid rows and refreshes the grid on request.
 */
using Comet.Application.Administration.Hazards;
using Comet.Model.Models.Integration;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Shared = Comet.Shared;
using Comet.Common;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.RichTextEditor;

namespace Comet.Application.Administration.Integration;

[Route("/admin/integration")]
[Layout(typeof(Shared.AdminLayout))]
[HasPermission(Permissions.InvestigatePermissions.RoleAdmin)]
public partial class Integration : ComponentBase
{
    private SfGrid<IntegrationRunModel> dataGrid = null!;

    [Inject]
    private IntegrationViewModel ViewModel { get; set; } = null!;

    protected override async Task OnInitializedAsync()
    {
        // Attached before InitAsync so property changes raised during initialization already
        // trigger a re-render, with InvokeAsync running StateHasChanged on the component's
        // dispatcher.
        ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
        await ViewModel.InitAsync();
    }

    private void RowExpanded(DetailsExpandedEventArgs<IntegrationRunModel> args)
    {
        ViewModel.RowExpanded(args.Data);
    }

    private Task OnRefreshClick(MouseEventArgs arg)
    {
        // dataGrid must hold the grid instance by the time this handler runs.
        return dataGrid.Refresh();
    }
}
