/*
 * Permission-restricted hazard admin page reachable on two routes. It re-renders whenever the view
 * model raises PropertyChanged, initialises the view model, hands it the grid reference on each
 * parameter set, and sends search-box changes to the grid's search.
 */
using System;
using System.Threading.Tasks;
using Comet.Common;
using Comet.Resources;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;
using Comet.Shared;

namespace Comet.Application.Administration.Hazards;

[HasPermission(Permissions.InvestigatePermissions.Admin)]
[Layout(typeof(AdminLayout))]
[Route("/investigate/admin/hazards")]
[Route("/admin/hazards")]
public partial class Hazards : IDisposable
{
    [Inject]
    private HazardsViewModel ViewModel { get; set; }
    public SfGrid<Model.Hazard.HazardModel> TableGrid { get; set; }

    protected override async Task OnInitializedAsync()
    {
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            // InvokeAsync runs the re-render on the renderer's context.
            await InvokeAsync(StateHasChanged);
        };

        await ViewModel.InitAsync();
    }

    protected override void OnParametersSet()
    {
        ViewModel.SetPageReferences(TableGrid);
    }

    public void Dispose()
    {
        ViewModel?.Dispose();
    }

    private async Task SearchValueChange(ChangedEventArgs args)
    {
        await TableGrid.SearchAsync(args.Value.ToString());
    }
}
