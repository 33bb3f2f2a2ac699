/*
 * Holds the notepad page state and turns service streams into properties the component renders.
 * InitAsync stores the event id, subscribes to the current investigation and loads the categorised
 * root maps for investigationId. It then subscribes to the root-map tab stream and the findings
 * streams; every subscription goes into subscriptionSink and ends on Dispose. The tab stream picks
 * one inner list of the categorised root maps, the findings stream fills CurrentFindings, and the
 * current-finding stream decides which tab is highlighted. DataLoaded is recomputed from three
 * flags in FilterNotepadRootMaps, OnNextCurrentFindings and ResetState.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using Comet.Application.CometLite.Services.Interfaces;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common.Enums;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.Investigation;
using Comet.Model.NotepadRootMap;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Syncfusion.Blazor.Navigations;
using Comet.Common.Enums.CometTabIndexEnum;

namespace Comet.Application.Assured.AssuredLite.DiscoverAndAnalyse.Notepad;

public class AssuredLiteNotepadViewModel : ViewModelBase, IDisposable
{
    private readonly IInvestigationStateUiService investigationStateUiService;
    private readonly ICometLiteNotepadUiService cometLiteNotepadUiService;
    private readonly ICometLiteRootMapUiService cometLiteRootMapUiService;
    private readonly IToastUiService toastUiService;

    private readonly CompositeDisposable subscriptionSink = new();

    /// <summary>
    /// The outer list is indexed by tab number, and each inner list holds the root maps shown for
    /// that tab.
    /// </summary>
    private List<List<NotepadRootMapModel>> categorisedNotepadRootMaps;
    private List<NotepadRootMapModel> notepadRootMapsCategory;
    private List<AuditSectionQuestionFindingModel> currentFindings;

    private CometTabIndex rootMapTab;
    private Guid currentFindingId;
    private Guid eventId;

    private bool rootMapCategoryLoaded;
    private bool findingButtonsVisible;
    private bool findingsLoaded;
    private bool eventIdLoaded;
    private bool dataLoaded;

    /// <summary>
    /// The integer form of RootMapTab, used as the index into categorisedNotepadRootMaps.
    /// </summary>
    private int rootMapTabIndex;
    /// <summary>
    /// Set by OnNextCurrentInvestigation and read by LoadNotepadRootMaps; it stays Guid.Empty until
    /// the investigation stream emits.
    /// </summary>
    private Guid investigationId;


    public AssuredLiteNotepadViewModel(
        IInvestigationStateUiService investigationStateUiService,
        ICometLiteRootMapUiService cometLiteRootMapUiService,
        ICometLiteNotepadUiService cometLiteNotepadUiService,
        IToastUiService toastUiService)
    {
        this.investigationStateUiService = investigationStateUiService;
        this.cometLiteRootMapUiService = cometLiteRootMapUiService;
        this.cometLiteNotepadUiService = cometLiteNotepadUiService;
        this.toastUiService = toastUiService; 
        // Starts as an empty list, so the category component gets a non-null list before the first
        // tab arrives.
        NotepadRootMapsCategory = new();
    }

    #region Properties    
    public Guid EventId
    {
        get { return eventId; }
        set { SetValue(ref eventId, value); }
    }

    public List<NotepadRootMapModel> NotepadRootMapsCategory
    {
        get { return notepadRootMapsCategory; }
        set { SetValue(ref notepadRootMapsCategory, value, true); }
    }

    public CometTabIndex RootMapTab
    {
        get { return rootMapTab; }
        set { SetValue(ref rootMapTab, value); }
    }

    public int RootMapTabIndex
    {
        get { return rootMapTabIndex; }
        set { SetValue(ref rootMapTabIndex, value); }
    }
    
    public bool DataLoaded
    {
        get { return dataLoaded; }
        set { SetValue(ref dataLoaded, value); }
    }
    
    public List<AuditSectionQuestionFindingModel> CurrentFindings
    {
        get { return currentFindings; }
        set { SetValue(ref currentFindings, value, true); }
    }
    
    public bool FindingButtonsVisible
    {
        get { return findingButtonsVisible; }
        set { SetValue(ref findingButtonsVisible, value); }
    }
    #endregion
    
    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public void FilterNotepadRootMaps()
    {
        // Picks the inner list at RootMapTabIndex: with lists for three tabs and index 2, the
        // third list is shown. A null or empty categorisation gives an empty list, so
        // rootMapCategoryLoaded becomes false and DataLoaded stays false.
        NotepadRootMapsCategory = categorisedNotepadRootMaps?.Any() == true
            ? categorisedNotepadRootMaps[RootMapTabIndex]
            : new List<NotepadRootMapModel>();

        rootMapCategoryLoaded = NotepadRootMapsCategory?.Any() == true;
        DataLoaded = rootMapCategoryLoaded && eventIdLoaded && findingsLoaded;
    }

    public async Task InitAsync(Guid eventId)
    {
        this.eventId = eventId;
        
        // Guid.Empty counts as no event, which keeps DataLoaded false.
        eventIdLoaded = this.eventId != Guid.Empty;

        // Subscribed before the load so that investigationId, which LoadNotepadRootMaps reads, is
        // already set if the stream delivers a value when subscribed.
        subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextCurrentInvestigation));
        
        await LoadNotepadRootMaps();

        // SetRootMapTab(0) only informs the service, and the filtering runs in OnNextCurrentTab.
        // So this handler is subscribed first, after the categorised maps have loaded.
        subscriptionSink.Add(cometLiteRootMapUiService.CurrentTab.Subscribe(OnNextCurrentTab));
        SetRootMapTab(0);

        subscriptionSink.Add(investigationStateUiService.CurrentAuditFindings.Subscribe(OnNextCurrentFindings));
        subscriptionSink.Add(investigationStateUiService.CurrentFinding.Subscribe(OnNextCurrentFinding));

        cometLiteNotepadUiService.InstantiateCheckedNotepadSupCategories();
    }

    public async Task LoadNotepadRootMaps()
    {
        // A null result leaves categorisedNotepadRootMaps null. The user sees an error toast, and
        // FilterNotepadRootMaps later treats the null as empty.
        categorisedNotepadRootMaps = await cometLiteNotepadUiService.GetCategorisedNotepadRootMaps(investigationId);
        
        if (categorisedNotepadRootMaps == null)
        {
            toastUiService.ShowError("Error - The Notepad RootMaps Failed to Load!", "Please refresh the page and if the problem persists contact comet@helpdesk.example");
        }
    }

    public void OnNextCurrentTab(CometTabIndex incomingTab)
    {
        // The enum value also serves as the list index, so tab values must match the order of the
        // categorised lists.
        this.RootMapTabIndex = (int)incomingTab;
        this.RootMapTab = incomingTab;
        FilterNotepadRootMaps();
    }   

    public void OnNextCurrentFindings(List<AuditSectionQuestionFindingModel> incomingCurrentFindings)
    {
        CurrentFindings = incomingCurrentFindings;
        findingsLoaded = CurrentFindings?.Any() == true;
        // Buttons show only with two or more findings; a null list hides them.
        FindingButtonsVisible = CurrentFindings?.Count() > 1;
        DataLoaded = rootMapCategoryLoaded && eventIdLoaded && findingsLoaded;
    }

    public void OnNextCurrentFinding(AuditSectionQuestionFindingModel incomingCurrentFinding)
    {
        // Only the id is kept; GetTabCssClass compares against it on the next render.
        currentFindingId = incomingCurrentFinding.AuditSectionQuestionFindingId;
    }

    public async Task ResetState(Guid eventId)
    {
        // The new id is stored and eventIdLoaded is updated from it.
        if (eventId != this.eventId)
        {
            this.eventId = eventId;
            eventIdLoaded = this.eventId != Guid.Empty;
            // Reloads with the current investigationId, then reselects the list for the existing
            // RootMapTabIndex instead of going back to tab 0.
            await LoadNotepadRootMaps();
            FilterNotepadRootMaps();
        }

        DataLoaded = rootMapCategoryLoaded && eventIdLoaded && findingsLoaded;
    }

    public void SetRootMapTab(int selectedIndex)
    {
        // Does not change RootMapTabIndex itself; the index changes when the service emits to
        // OnNextCurrentTab.
        cometLiteRootMapUiService.LoadCurrentTab((CometTabIndex)selectedIndex);
    }
    
    public void FindingTabSelected(SelectEventArgs args)
    {
        // The index comes from the finding tab strip, which is rendered from CurrentFindings in
        // order.
        var selectedFinding = CurrentFindings[args.SelectedIndex];
        SetCurrentFinding(selectedFinding);
    }

    public void SetCurrentFinding(AuditSectionQuestionFindingModel selectedFinding)
    {
        // Goes through the investigation service; currentFindingId changes only when its
        // CurrentFinding stream emits back.
        investigationStateUiService.SetCurrentFinding(selectedFinding);
    }

    public bool IsCurrentFinding(Guid findingId)
    {
        return currentFindingId == findingId;
    }

    public string GetTabCssClass(Guid findingId)
    {
        // The selected tab gets "finding-selected finding-tab" and every other tab gets only
        // "finding-tab".
        return IsCurrentFinding(findingId) ? "finding-selected finding-tab" : "finding-tab";
    }

    private void OnNextCurrentInvestigation(InvestigationModel incomingCurrentInvestigaiton)
    {
        investigationId = incomingCurrentInvestigaiton.InvestigationId;
    }
}
