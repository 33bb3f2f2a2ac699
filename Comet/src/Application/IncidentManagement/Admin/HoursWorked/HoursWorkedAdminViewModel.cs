/*
 * Backs the admin page for entering hours worked by location and month. InitAsync must run first:
 * it fills LocationTree, sets the month and subscribes to the service's stream of complete
 * location ids. Selecting a leaf or changing the month reloads hours through
 * IHoursWorkedUiService, but only after ConfirmDiscardChanges agrees. The same check guards in-app
 * navigation through the handler registered in the constructor. HasChanges is set from outside
 * through OnChanges and cleared on every accepted reload.
 */
using Comet.Model.Location;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.UiServices.Interface;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using System.Reactive.Disposables;
using Syncfusion.Blazor.Navigations;

namespace Comet.Application.IncidentManagement.Admin.HoursWorked;

public class HoursWorkedAdminViewModel : ViewModelBase, IDisposable
{
    private readonly ILocationUiService locationUiService;
    private readonly IHoursWorkedUiService hoursWorkedUiService;
    private readonly ICometModalUiService cometModalUiService;
    /// <summary>
    /// Handle returned by RegisterLocationChangingHandler; disposing it in Dispose removes
    /// OnNavigation, so a disposed instance no longer blocks navigation.
    /// </summary>
    private readonly IDisposable navigationRegistration;

    private List<LocationTreeModel> locationTree;
    private Guid selectedLocationId;
    private List<Guid> locationsWithCompleteHoursWorked;
    private bool hasChanges = default!;
    private readonly CompositeDisposable subscriptionSink = new();

    public HoursWorkedAdminViewModel(
        ILocationUiService locationUiService,
        IHoursWorkedUiService hoursWorkedUiService,
        ICometModalUiService cometModalUiService,
        NavigationManager navigationManager)
    {
        this.locationUiService = locationUiService;
        this.hoursWorkedUiService = hoursWorkedUiService;
        this.cometModalUiService = cometModalUiService;
        navigationRegistration = navigationManager.RegisterLocationChangingHandler(OnNavigation);
    }

    public List<LocationTreeModel> LocationTree
    {
        get => locationTree;
        set => SetValue(ref locationTree, value);
    }

    public Guid SelectedLocationId
    {
        get => selectedLocationId;
        set => SetValue(ref selectedLocationId, value);
    }

    public List<Guid> LocationsWithCompleteHoursWorked
    {
        get => locationsWithCompleteHoursWorked;
        set => SetValue(ref locationsWithCompleteHoursWorked, value);
    }

    public bool HasChanges
    {
        get => hasChanges;
        set => SetValue(ref hasChanges, value);
    }

    public DateOnly SelectedMonth { get; set; }
    /// <summary>
    /// Treats LocationTree as a flat list and matches on id at any depth; this is null until
    /// InitAsync has loaded the tree.
    /// </summary>
    public LocationTreeModel SelectedLocation => LocationTree?.FirstOrDefault(x => x.LocationId == SelectedLocationId);
    public bool LocationsLoaded => LocationTree != null;

    public void Dispose()
    {
        subscriptionSink.Dispose();
        navigationRegistration.Dispose();
    }

    public async Task InitAsync()
    {
        var allLocations = await locationUiService.GetAllAsync(false);
        LocationTree = locationUiService.BuildTree(allLocations, out _);

        // Any time within a month maps to day 1 of that month, taken in UTC rather than local
        // time.
        SelectedMonth = DateOnly.FromDateTime(new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1));

        await hoursWorkedUiService.LoadLocationsWithCompleteHoursWorked(SelectedMonth);

        // Added to subscriptionSink so Dispose ends the subscription. It is attached only after
        // LocationTree is set, because the handler reads the tree.
        subscriptionSink.Add(hoursWorkedUiService
            .LocationsWithCompleteHoursWorked
            .Subscribe(OnNextLocationsWithCompleteHoursWorked));
    }

    /// <summary>
    /// Extends the reported ids with parents whose children are all complete. The list is copied,
    /// so the caller's list is never changed. The loop re-reads Count, so parents appended during
    /// the loop are visited too and completeness climbs several levels. Example: P has children A
    /// and B, and R has only child P. Input [A, B] adds P at i=0 and nothing new at i=1. When i=2
    /// reaches P it adds R, ending as [A, B, P, R].
    /// </summary>
    private void OnNextLocationsWithCompleteHoursWorked(List<Guid> list)
    {
        var updatedList = new List<Guid>(list);
        for (int i = 0; i < updatedList.Count; i++)
        {
            var location = LocationTree.Where(x => x.LocationId == updatedList[i]).FirstOrDefault();
            if ((location != null) && location.ParentLocationId.HasValue)
            {
                if (IsLocationWithCompleteHoursWorked(location.ParentLocationId.Value, updatedList))
                {
                    if (!updatedList.Contains(location.ParentLocationId.Value))
                    {
                        updatedList.Add(location.ParentLocationId.Value);
                    }
                }
            }
        }
        LocationsWithCompleteHoursWorked = updatedList;
    }

    /// <summary>
    /// True when every location whose ParentLocationId equals locationId is in the list. Callers
    /// pass the parent of an existing child, so the set checked is never empty.
    /// </summary>
    private bool IsLocationWithCompleteHoursWorked(Guid locationId, List<Guid> locationsWithCompleteHoursWorked)
    {
        return LocationTree.Where(x => x.ParentLocationId == locationId).ToList()
            .All(x => locationsWithCompleteHoursWorked.Contains(x.LocationId));
    }

    public async Task SetSelectedLocation(NodeSelectEventArgs args)
    {
        // Nodes with children are always refused without asking, because || short-circuits; the
        // confirmation dialog appears only for leaves.
        if (args.NodeData.HasChildren || !await ConfirmDiscardChanges())
        {
            args.Cancel = true;
        }
        else
        {
            HasChanges = false;
            // Guid.Parse throws if the node id is not a Guid string.
            SelectedLocationId = Guid.Parse(args.NodeData.Id);
            await hoursWorkedUiService.LoadHoursWorked(SelectedLocationId, SelectedMonth);
        }
    }

    public async Task OnSelectedMonthChange(DateOnly month)
    {
        // Declining keeps the old month and the loaded hours unchanged.
        if (await ConfirmDiscardChanges())
        {
            HasChanges = false;
            SelectedMonth = month;
            await hoursWorkedUiService.LoadHoursWorked(SelectedLocationId, SelectedMonth);
        }
    }

    public async Task ShowHoursWorkedAuditLog()
    {
        await cometModalUiService.ShowHoursWorkedAuditLogModal();
    }

    public void OnChanges(bool hasChanges)
    {
        HasChanges = hasChanges;
    }

    private async ValueTask OnNavigation(LocationChangingContext context)
    {
        if (!await ConfirmDiscardChanges())
        {
            context.PreventNavigation();
        }
    }

    public async Task<bool> ConfirmDiscardChanges()
    {
        if (!HasChanges)
        {
            return true;
        }

        return await cometModalUiService.ConfirmYesNoAsync(
            "Hours Worked",
            "The hours entered have not been saved. Are you sure you want to navigate away?");
    }
}
