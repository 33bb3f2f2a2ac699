/*
 * Drives the hazard administration grid. Hazard data arrives through a subscription to the hazard
 * UI service's Hazards stream, set up in InitAsync. OnNextHazards copies each pushed list into
 * Hazards and the loaded flag. The load, delete and reload methods here only call the service and
 * do not set Hazards themselves. Create and edit open the shared hazard dialog with an empty or
 * real id, delete asks for yes/no confirmation first, and Excel export uses the grid reference
 * handed over through SetPageReferences.
 */
using Comet.Model.Hazard;
using Comet.Resources.InvestigateModule.Admin.Hazards;
using Comet.Resources.Common;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using System.Reactive.Disposables;
using Comet.Common.Constants;

namespace Comet.Application.Administration.Hazards;

public class HazardsViewModel : ViewModelBase
{
    private readonly IHazardUiService hazardUiService;
    private readonly ICometModalUiService cometModalUiService;
    /// <summary>
    /// Holds every subscription made by this view model so Dispose can end them together.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();

    private IEnumerable<HazardModel> hazards;
    private SfGrid<HazardModel> tableGrid;
    private bool hazardsIsLoaded;

    public HazardsViewModel(
        IHazardUiService hazardUiService,
        ICometModalUiService cometModalUiService)
    {
        this.hazardUiService = hazardUiService;
        this.cometModalUiService = cometModalUiService;
    }

    public IEnumerable<HazardModel> Hazards
    {
        get => hazards;
        set => SetValue(ref hazards, value);
    }

    public SfGrid<HazardModel> TableGrid
    {
        get => tableGrid;
        set => SetValue(ref tableGrid, value);
    }

    public bool HazardsIsLoaded
    {
        get => hazardsIsLoaded;
        set => SetValue(ref hazardsIsLoaded, value);
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public async Task InitAsync()
    {
        // Subscribing before the load lets OnNextHazards receive what the stream emits once
        // LoadHazards runs.
        subscriptionSink.Add(hazardUiService.Hazards.Subscribe(OnNextHazards));

        await GetHazards();
    }

    public void SetPageReferences(SfGrid<HazardModel> tableGrid)
    {
        TableGrid = tableGrid;
    }

    public async Task GetHazards()
    {
        await hazardUiService.LoadHazards();
    }

    public async Task ShowCreateHazardModal()
    {
        await cometModalUiService.ShowHazardsModal(Guid.Empty);
    }

    public async Task ShowEditHazardModal(Guid hazardId)
    {
        await cometModalUiService.ShowHazardsModal(hazardId);
    }

    public async Task ShowDeleteHazardModal(Guid hazardId)
    {
        var hazard = await hazardUiService.GetHazardById(hazardId);
        // The hazard is fetched only to put its name into the confirmation question.
        var result = await cometModalUiService.ConfirmYesNoAsync(Resources.InvestigateModule.Admin.Hazards.Hazards.DeleteHazard + " " + hazard.Name + "?", Resources.InvestigateModule.Admin.Hazards.Hazards.DeleteHazardMes);
        await ConfirmDeleteHazard(result, hazardId);
    }

    public async Task ConfirmDeleteHazard(bool result, Guid hazardId)
    {
        // A declined confirmation leaves the data untouched and skips the reload.
        if (result)
        {
            await hazardUiService.DeleteHazard(hazardId);
            // Reloads after the delete so the grid can receive a fresh list through the
            // subscription.
            await GetHazards();
        }
    }

    public async Task ToolbarClickHandler(ClickEventArgs args)
    {
        // Matched by the suffix of the toolbar item id, so other toolbar items are ignored.
        // TableGrid must have been set through SetPageReferences before this runs.
        if (args.Item.Id.EndsWith("ExcelExport"))
        {
            var excelExportProperties = new ExcelExportProperties {
                FileName = $"COMETRootApp_{Resources.InvestigateModule.Admin.Hazards.Hazards.HazardsName}_{Resources.Common.Common.Export}_{DateTime.Now.ToString(FormatConstants.FileDateFormat)}.xlsx"
            };

            await TableGrid.ExportToExcelAsync(excelExportProperties);
        }
    }

    private void OnNextHazards(IEnumerable<HazardModel> incomingHazards)
    {
        Hazards = incomingHazards;
        // True only for a non-null, non-empty list. A null list gives false through the
        // null-coalescing fallback, and an empty list gives false from Any.
        HazardsIsLoaded = Hazards?.Any() ?? false;
    }
}
