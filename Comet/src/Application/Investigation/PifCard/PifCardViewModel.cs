/*
 * Holds the state behind the performance-influencing-factors card: Init subscribes to the
 * investigation and human-factor-analysis streams and copies each emission into a property. A full
 * performance factor list is split into job, individual and organisational lists by category code,
 * and the PIF tab index (0, 1, 2) picks which of them is handed to LoadSelectedPerformanceFactors.
 * The rows shown come from whatever the service's SelectedPerformanceFactors stream then emits.
 * The remaining methods move between tabs, to the next human factor, or on to root cause analysis,
 * and Dispose ends every subscription made in Init.
 */
using System.Reactive.Disposables;
using Comet.Common.Constants;
using Comet.Model.InvestigationCometFactor;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Comet.Resources.InvestigateModule.Investigation.HumanFactorsAnalysis;
using Comet.Services.Interface;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.PerformanceFactor;

namespace Comet.Application.Investigation.PifCard;
using HumanFactorsAnalysis = Comet.Resources.InvestigateModule.Investigation.HumanFactorsAnalysis.HumanFactorsAnalysis;

public class PifCardViewModel : ViewModelBase, IDisposable
{
    private readonly INavigationUiService navigationUiService;
    private readonly IHumanFactorAnalysisUiService humanFactorAnalysisUiService;
    private readonly ICometModalUiService cometModalUiService;
    private readonly IInvestigationStateUiService investigationStateUiService;
    private Guid investigationId;
    private List<PerformanceFactorModel> performanceFactors;
    private List<PerformanceFactorModel> selectedPerformanceFactors;
    private List<InvestigationCometFactorNavModel> humanFactors;
    private InvestigationCometFactorNavModel currentHumanFactor;
    /// <summary>
    /// Tab index used by PifTabChanged: 0 job, 1 individual, 2 organisational factors.
    /// </summary>
    private int pifTab;
    private bool isDisabled;
    public List<PerformanceFactorModel> PerformanceFactors
    {
        get => performanceFactors;
        set => SetValue(ref performanceFactors, value, propertyName: nameof(PerformanceFactors));
    }
    public List<PerformanceFactorModel> SelectedPerformanceFactors
    {
        get => selectedPerformanceFactors;
        set => SetValue(ref selectedPerformanceFactors, value, true, propertyName: nameof(SelectedPerformanceFactors));
    }

    public List<InvestigationCometFactorNavModel> HumanFactors
    {
        get => humanFactors;
        set => SetValue(ref humanFactors, value, propertyName: nameof(HumanFactors));
    }

    public InvestigationCometFactorNavModel CurrentHumanFactor
    {
        get => currentHumanFactor;
        set =>SetValue(ref currentHumanFactor, value, propertyName: nameof(CurrentHumanFactor));
    }

    public bool IsLastHumanFactor
    {
        get
        {
            // Compares by id against the list's last entry: for ids A, B, C it is true when the
            // current factor is C and false when it is B; no current factor or an empty list gives
            // false.
            if (CurrentHumanFactor != null && HumanFactors?.Count > 0)
            {
                return CurrentHumanFactor.InvestigationCometFactorId == HumanFactors[^1].InvestigationCometFactorId;
            }

            return false;
        }
    }

    public int PifTab
    {
        get => pifTab;
        set => SetValue(ref pifTab, value, propertyName: nameof(PifTab));
    }
    public bool IsDisabled
    {
        get => isDisabled;
        set => SetValue(ref isDisabled, value, propertyName: nameof(IsDisabled));
    }

    public string SelectedEventName { get; set; }
    /// <summary>
    /// Takes the entry at position PifTab in PifCategoryConstant.ValuesAndDescriptions, upper-cases
    /// its value and appends the factors resource, so PifTab must stay below that collection's
    /// count or ElementAt throws.
    /// </summary>
    public string PifCategory =>
        PifCategoryConstant.ValuesAndDescriptions.ElementAt(PifTab).Value.ToUpper() + " " + HumanFactorsAnalysis.FACTORS;

    public List<PerformanceFactorModel> JobFactors { get; set; }
    public List<PerformanceFactorModel> IndividualFactors { get; set; }
    public List<PerformanceFactorModel> OrganisationalFactors { get; set; }
    private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

    public PifCardViewModel(
        INavigationUiService navigationUiService, 
        IHumanFactorAnalysisUiService humanFactorAnalysisUiService, 
        ICometModalUiService cometModalUiService,
        IInvestigationStateUiService investigationStateUiService)
    {
        this.navigationUiService = navigationUiService;
        this.humanFactorAnalysisUiService = humanFactorAnalysisUiService;
        this.cometModalUiService = cometModalUiService;
        this.investigationStateUiService = investigationStateUiService;
    }

    /// <summary>
    /// The subscriptions made here are added to subscriptionSink, so Dispose ends them.
    /// </summary>
    public void Init()
    {
        subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextCurrentInvestigation));
        subscriptionSink.Add(humanFactorAnalysisUiService.HumanFactors.Subscribe(OnNextHumanFactors));
        subscriptionSink.Add(humanFactorAnalysisUiService.CurrentHumanFactor.Subscribe(OnNextCurrentHumanFactor));
        subscriptionSink.Add(humanFactorAnalysisUiService.PerformanceFactors.Subscribe(OnNextPerformanceFactors));
        subscriptionSink.Add(humanFactorAnalysisUiService.SelectedPerformanceFactors.Subscribe(OnNextSelectedPerformanceFactors));
        subscriptionSink.Add(humanFactorAnalysisUiService.PifTab.Subscribe(OnNextPifTab));
    }
    
    public void OnNextCurrentInvestigation(Model.Investigation.InvestigationModel investigation)
    {
        // The id is kept for NavigateToRootCauseAnalysis; a closed or deleted investigation
        // disables the go-back control.
        investigationId = investigation.InvestigationId;
        IsDisabled = investigation.IsClosed || investigation.IsDeleted;
    }
    
    public void OnNextHumanFactors(List<InvestigationCometFactorNavModel> cometFactors)
    {
        HumanFactors = cometFactors;
    }
    
    public void OnNextCurrentHumanFactor(InvestigationCometFactorNavModel selectedHumanFactor)
    {
        CurrentHumanFactor = selectedHumanFactor;
    }

    public void OnNextPerformanceFactors(List<PerformanceFactorModel> performanceFactors)
    {
        PerformanceFactors = performanceFactors;
        // An empty or null list leaves the three category lists as they were.
        if (PerformanceFactors?.Any() == true)
        {
            // Categories are matched by the exact codes JOB, IND and ORG; a factor with any other
            // code lands in none of the lists.
            JobFactors = PerformanceFactors.Where(x => x.PerformanceFactorCategory == "JOB").ToList();
            IndividualFactors = PerformanceFactors.Where(x => x.PerformanceFactorCategory == "IND").ToList();
            OrganisationalFactors = PerformanceFactors.Where(x => x.PerformanceFactorCategory == "ORG").ToList();
            // Each non-empty update loads the job list as the selection, whatever PifTab currently
            // is.
            humanFactorAnalysisUiService.LoadSelectedPerformanceFactors(JobFactors);
        }
    }
    
    public void OnNextSelectedPerformanceFactors(List<PerformanceFactorModel> selectedPerformanceFactors)
    {
        SelectedPerformanceFactors = selectedPerformanceFactors;
    }
    
    public void OnNextPifTab(int currentTab)
    {
        PifTab = currentTab;
    }

    public async Task ShowConfirmModal()
    {
        // Only a confirmed dialog removes the failure stage.
        if (await cometModalUiService.ConfirmYesNoAsync(HumanFactorsAnalysis.GoBackFailureStage,
                HumanFactorsAnalysis.SureGoBackFailureStage))
        {
            await humanFactorAnalysisUiService.RemoveFailureStage();
        }
    }

    public void PifTabForward()
    {
        // The card keeps the index within 0 to 2 by offering forward only on tabs 0 and 1 and Back
        // only above 0. The new value is set locally, not sent through LoadPifTab.
        PifTab++;
        PifTabChanged();
    }

    public void PifTabBack()
    {
        PifTab--;
        PifTabChanged();
    }

    private void PifTabChanged()
    {
        // Values outside 0 to 2 match no case and load nothing.
        switch (PifTab)
        {
            case 0:
                humanFactorAnalysisUiService.LoadSelectedPerformanceFactors(JobFactors);
                break;
            case 1:
                humanFactorAnalysisUiService.LoadSelectedPerformanceFactors(IndividualFactors);
                break;
            case 2:
                humanFactorAnalysisUiService.LoadSelectedPerformanceFactors(OrganisationalFactors);
                break;
        }
    }

    public void SelectHumanFactor(InvestigationCometFactorNavModel selectedHumanFactor)
    {
        // The service gets the new factor and both tabs reset to 0 before the dependent lists are
        // reloaded at the end.
        humanFactorAnalysisUiService.LoadCurrentHumanFactor(selectedHumanFactor);
        humanFactorAnalysisUiService.LoadFailureStageTab(0);
        humanFactorAnalysisUiService.LoadPifTab(0);

        // Event takes priority over EventData; if both are null the previous event name stays.
        if (selectedHumanFactor.Event != null)
        {
            SelectedEventName = selectedHumanFactor.Event.Description;
        }
        else if (selectedHumanFactor.EventData != null)
        {
            SelectedEventName = selectedHumanFactor.EventData.Description;
        }
        
        humanFactorAnalysisUiService.FailureStageTabChanged();
        // Reloads the selection for this view model's PifTab, using the category lists from the
        // last performance factor update.
        PifTabChanged();
    }

    public void NavigateToRootCauseAnalysis()
    {
        // Uses the id stored by OnNextCurrentInvestigation, so it relies on that stream having
        // emitted.
        navigationUiService.NavigateToRootCauseAnalysis(investigationId, false, false);
    }

    public void NavigateToNextHumanFactor()
    {
        if (HumanFactors?.Count > 0)
        {
            var currentIndex = HumanFactors.FindIndex(hf => 
                hf.InvestigationCometFactorId == CurrentHumanFactor.InvestigationCometFactorId);
            // Wraps around: for ids A, B, C, current B gives index 2, current C gives 0, and an id
            // not found (-1) also gives 0. CurrentHumanFactor must be set, since the search reads
            // its id.
            var nextIndex = currentIndex < 0 || currentIndex >= HumanFactors.Count - 1 ? 0 : currentIndex + 1;
            SelectHumanFactor(HumanFactors[nextIndex]);
        }
    }
    
    public void Dispose()
    {
        subscriptionSink.Dispose();
    }
}
