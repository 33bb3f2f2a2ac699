/*
 * Holds root-map state for a page, fed by three observable streams from the root-map and notepad
 * UI services. InitAsync subscribes first, then asks the root-map service to load maps for the
 * investigation and publish the current tab, so the results come back through the OnNext handlers.
 * Each tab push selects one inner list of the categorised maps by the tab's integer value. The
 * checked notepad subcategories drive Disabled and IsSubCategoryChecked. Setters go through the
 * base SetValue, the page re-renders on PropertyChanged, and Dispose ends all subscriptions
 * together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;

using Comet.Application.CometLite.Services.Interfaces;
using Comet.Common.Enums.CometTabIndexEnum;
using Comet.Model.Models.RootMap;
using Comet.Shared.Abstractions;

namespace Comet.Application.CometLite.CometLiteRootMaps;

public class CometLiteRootMapsViewModel : ViewModelBase, IDisposable
{
    private readonly ICometLiteRootMapUiService cometLiteRootMapUiService;
    private readonly ICometLiteNotepadUiService cometLiteNotepadUiService;
    /// <summary>
    /// Outer list is indexed by the tab's integer value, and each inner list holds the categories
    /// shown on that tab.
    /// </summary>
    private List<List<RootMapCategoryDisplayModel>> rootMaps;
    private List<RootMapCategoryDisplayModel> currentRootMaps;
    private Dictionary<string, bool> checkedNotepadSubCategories;
    private CometTabIndex currentTab;
    private bool rootMapsListLoaded;
    private bool disabled;

    /// <summary>
    /// Collects every subscription made in InitAsync so that Dispose can end them in one call.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();

    public CometLiteRootMapsViewModel(ICometLiteRootMapUiService cometLiteRootMapUiService,
        ICometLiteNotepadUiService cometLiteNotepadUiService)
    {
        this.cometLiteRootMapUiService = cometLiteRootMapUiService;
        this.cometLiteNotepadUiService = cometLiteNotepadUiService;
    }

    public List<List<RootMapCategoryDisplayModel>> RootMaps
    {
        get => rootMaps;
        set => SetValue(ref rootMaps, value);
    }

    public List<RootMapCategoryDisplayModel> CurrentRootMaps
    {
        get => currentRootMaps;
        set => SetValue(ref currentRootMaps, value);
    }

    public Dictionary<string, bool> CheckedNotepadSubCategories
    {
        get => checkedNotepadSubCategories;
        set => SetValue(ref checkedNotepadSubCategories, value);
    }

    public CometTabIndex CurrentTab
    {
        get => currentTab;
        set => SetValue(ref currentTab, value);
    }

    public bool RootMapsListLoaded
    {
        get => rootMapsListLoaded;
        set => SetValue(ref rootMapsListLoaded, value);
    }

    public bool Disabled
    {
        get => disabled;
        set => SetValue(ref disabled, value);
    }

    public async Task InitAsync(Guid investigationId)
    {
        subscriptionSink.Add(cometLiteRootMapUiService.CurrentTab.Subscribe(OnNextCurrentTab));
        subscriptionSink.Add(cometLiteRootMapUiService.CategorisedRootMaps.Subscribe(OnNextCategorisedRootMaps));
        subscriptionSink.Add(cometLiteNotepadUiService.CheckedNotepadSubCategories.Subscribe(OnNextCheckedSubCategories));

        // Awaited before LoadCurrentTab because filtering only happens on a tab push that finds
        // RootMaps already set.
        await cometLiteRootMapUiService.LoadRootMaps(investigationId);
        // Passes CurrentTab as it stands after subscribing. If the tab stream has not pushed yet,
        // this is the enum's default value.
        cometLiteRootMapUiService.LoadCurrentTab(CurrentTab);
    }

    public void OnNextCurrentTab(CometTabIndex incomingTab)
    {
        CurrentTab = incomingTab;

        // Setting RootMaps does not refilter, so CurrentRootMaps only changes when a tab value
        // arrives after the maps are set.
        if (RootMaps is not null)
        {
            FilterRootMapsList();
        }
    }

    public void OnNextCategorisedRootMaps(List<List<RootMapCategoryDisplayModel>> incomingRootMaps)
    {
        RootMaps = incomingRootMaps;
    }

    private void OnNextCheckedSubCategories(Dictionary<string, bool> incomingCheckedSubCategories)
    {
        CheckedNotepadSubCategories = incomingCheckedSubCategories;
        // Disabled while no subcategory is checked, derived from the incoming data alone.
        Disabled = incomingCheckedSubCategories?.Any(x => x.Value) != true;
    }

    public void FilterRootMapsList()
    {
        // The cast indexes the outer list. For example, a tab with value 2 selects RootMaps[2],
        // and a value at or beyond the list's count throws ArgumentOutOfRangeException.
        CurrentRootMaps = RootMaps[(int)CurrentTab];
        // True only when the selected inner list is non-null and has at least one entry. A null or
        // empty list gives false.
        RootMapsListLoaded = CurrentRootMaps?.Any() == true;
    }

    /// <summary>
    /// The lookup is a linear scan of the pairs instead of the dictionary indexer, so a null
    /// SubCategory does not throw. A missing key falls back to the default pair, whose Value is
    /// false.
    /// </summary>
    public bool IsSubCategoryChecked(RootMapCategoryDisplayModel subCategory)
    {
        // A subcategory missing from the dictionary yields false, so it is shown as disabled.
        // The notepad beside the list makes the dictionary once it has loaded; until then none is checked.
        return CheckedNotepadSubCategories?.FirstOrDefault(x => x.Key == subCategory.SubCategory).Value == true;
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }
}
