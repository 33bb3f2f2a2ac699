/*
 * Holds the UI state of a human-factor analysis as replayed observables: the investigation's human
 * factors, all performance factors, the selected ones, the current human factor, the post model
 * and two tab indices. InitAsync subscribes to the comet-factor service's current factors,
 * initializes that service for the investigation, and then loads performance factors. Each
 * comet-factor emission is filtered to human factors and republished. The Load methods store a
 * value in a field and push it to the matching subject. Changing the failure-stage tab, or
 * successfully removing a failure stage, resets the post model and the edit context bound to it.
 */
using Comet.Application.Investigation.HumanFactorsAnalysis;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Reactive.Subjects;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Comet.Model.InvestigationCometFactor;
using Comet.RestServices.Interfaces;
using Comet.Model.PerformanceFactor;

namespace Comet.Services;

public class HumanFactorAnalysisUiService : IHumanFactorAnalysisUiService, IUiService, IDisposable
{
    private readonly IInvestigationCometFactorUiService investigationCometFactorUiService;
    private readonly IPerformanceFactorRestService performanceFactorRestService;

    /// <summary>
    /// Holds the comet-factor subscription made in InitAsync so Dispose can end it.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();
    private readonly ReplaySubject<List<InvestigationCometFactorNavModel>> humanFactorsSubject = new(1);
    private readonly ReplaySubject<List<PerformanceFactorModel>> performanceFactorsSubject = new(1);
    private readonly ReplaySubject<List<PerformanceFactorModel>> selectedPerformanceFactorsSubject = new(1);
    private readonly ReplaySubject<InvestigationCometFactorNavModel> currentHumanFactorSubject = new (1);
    private readonly ReplaySubject<HFPostModel> hfPostModelSubject = new (1);
    private ReplaySubject<int> failureStageTabSubject = new(1);
    private ReplaySubject<int> pifTabSubject = new(1);
    /// <summary>
    /// These fields mirror the last value pushed to each subject, so methods such as
    /// RemoveFailureStage can read the current state without subscribing.
    /// </summary>
    private List<InvestigationCometFactorNavModel> humanFactors;
    private List<PerformanceFactorModel> performanceFactors;
    private List<PerformanceFactorModel> selectedPerformanceFactors;
    private InvestigationCometFactorNavModel currentHumanFactor;
    private HFPostModel hfPostModel;
    private int failureStageTab;
    private int pifTab;

    public IObservable<List<InvestigationCometFactorNavModel>> HumanFactors => humanFactorsSubject.AsObservable();
    public IObservable<List<PerformanceFactorModel>> PerformanceFactors => performanceFactorsSubject.AsObservable();
    public IObservable<List<PerformanceFactorModel>> SelectedPerformanceFactors => selectedPerformanceFactorsSubject.AsObservable();
    public IObservable<InvestigationCometFactorNavModel> CurrentHumanFactor => currentHumanFactorSubject.AsObservable();
    public IObservable<HFPostModel> HfPostModel => hfPostModelSubject.AsObservable();
    public IObservable<int> FailureStageTab => this.failureStageTabSubject.AsObservable();
    public IObservable<int> PifTab => this.pifTabSubject.AsObservable();
    /// <summary>
    /// Null until FailureStageTabChanged first runs. Each later run replaces it with a new context
    /// over the new post model.
    /// </summary>
    public EditContext EvidenceModalEditContext { get; set; }

    public HumanFactorAnalysisUiService(IInvestigationCometFactorUiService investigationCometFactorUiService, IPerformanceFactorRestService performanceFactorRestService)
    {
        this.investigationCometFactorUiService = investigationCometFactorUiService;
        this.performanceFactorRestService = performanceFactorRestService;
    }

    public async Task InitAsync(Guid investigationId)
    {
        // The subscription is made before the comet-factor service is initialized, so emissions
        // caused by that initialization reach OnNextCometFactors. Calling InitAsync again adds a
        // second subscription.
        subscriptionSink.Add(investigationCometFactorUiService.CurrentCometFactors.Subscribe(OnNextCometFactors));

        await investigationCometFactorUiService.InitAsync(investigationId);
        
        await LoadPerformanceFactorsAsync();
    }

    private void OnNextCometFactors(List<InvestigationCometFactorNavModel> cometFactors)
    {
        // Comparing with true keeps only factors whose flag is set, and also excludes null if the
        // flag is nullable.
        this.humanFactors = cometFactors.Where(e => e.IsHumanFactor == true).ToList();
        this.humanFactorsSubject.OnNext(this.humanFactors);
    }

    private async Task LoadPerformanceFactorsAsync()
    {
        this.performanceFactors = await performanceFactorRestService.GetAllAsync();
        this.performanceFactorsSubject.OnNext(this.performanceFactors);
    }

    public void LoadSelectedPerformanceFactors(List<PerformanceFactorModel> selectedPerformanceFactorsModels)
    {
        this.selectedPerformanceFactors = selectedPerformanceFactorsModels;
        this.selectedPerformanceFactorsSubject.OnNext(this.selectedPerformanceFactors);
    }

    public void LoadCurrentHumanFactor(InvestigationCometFactorNavModel selectedHumanFactor)
    {
        this.currentHumanFactor = selectedHumanFactor;
        this.currentHumanFactorSubject.OnNext(this.currentHumanFactor);
    }

    public async Task LoadCurrentHumanFactorById(Guid humanFactorId)
    {
        this.currentHumanFactor = await investigationCometFactorUiService.GetSingleCometFactor(humanFactorId);
        this.currentHumanFactorSubject.OnNext(this.currentHumanFactor);
    }

    public void LoadPifTab(int currentTab)
    {
        this.pifTab = currentTab;
        this.pifTabSubject.OnNext(this.pifTab);
    }

    public void LoadFailureStageTab(int currentTab)
    {
        this.failureStageTab = currentTab;
        this.failureStageTabSubject.OnNext(this.failureStageTab);

        // The tab is published first and the post model reset afterwards, so subscribers see the
        // new tab before the fresh HFPostModel arrives.
        FailureStageTabChanged();
    }

    public void LoadHfPostModel(HFPostModel model)
    {
        this.hfPostModel = model;
        this.hfPostModelSubject.OnNext(this.hfPostModel);
    }

    public Task<InvestigationCometFactorModel> UpdateHumanFactor(Guid cometFactorId, InvestigationCometFactorNavModel cometFactor)
    {
        return investigationCometFactorUiService.UpdateCometFactor(cometFactor);
    }

    public async Task RemoveFailureStage()
    {
        // Requires a current human factor; with none loaded, this first assignment throws. The
        // three failure-stage fields are cleared on the stored current human factor, which is then
        // sent to the update.
        this.currentHumanFactor.FailureStageIdentification = null;
        this.currentHumanFactor.FailureSubStageIdentification = null;
        this.currentHumanFactor.FailureStageDecisionLogic = null;
        var updateResult = await UpdateHumanFactor(this.currentHumanFactor.InvestigationCometFactorId, this.currentHumanFactor);
        // A null update result leaves the post model and edit context as they were.
        if(updateResult is not null)
        {
            this.FailureStageTabChanged();
        }
    }

    public void FailureStageTabChanged()
    {
        // The post model is replaced and published before the EditContext is rebuilt over it, so
        // validation state tied to the old model is dropped.
        this.LoadHfPostModel(new HFPostModel());

        // form context
        this.EvidenceModalEditContext = new EditContext(this.hfPostModel);
    }

    public async Task HandlePifUpdate(Guid humanFactorId)
    {
        // Re-fetches the human factor by id and republishes it, so subscribers see its stored
        // state after an update.
        await this.LoadCurrentHumanFactorById(humanFactorId);
    }

    public void Dispose()
    {
        // The subscription sink is disposed first, so no further comet-factor emission reaches the
        // subjects disposed after it.
        this.subscriptionSink?.Dispose();
        this.humanFactorsSubject?.Dispose();
        this.performanceFactorsSubject?.Dispose();
        this.selectedPerformanceFactorsSubject?.Dispose();
        this.currentHumanFactorSubject?.Dispose();
        this.hfPostModelSubject?.Dispose();
        this.failureStageTabSubject?.Dispose();
        this.pifTabSubject?.Dispose();
    }
}
