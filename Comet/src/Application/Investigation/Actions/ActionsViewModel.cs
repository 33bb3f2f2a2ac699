/*
 * Drives an investigation's actions page: the list of comet factors, the selected factor, whether
 * that factor has root causes, and flags copied from the investigation. InitAsync subscribes to
 * three service streams before initializing the services, so the OnNext handlers fill the
 * properties as the services publish. Selecting a factor asks the action service to load it and
 * hands it to the root cause service. The selected factor's root causes are grouped by letter and
 * can open a preventative action modal. HasLoaded becomes true only after initialization and the
 * first selection have finished.
 */
using Comet.Application.Investigation.Services;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common;
using Comet.Model.Investigation;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.InvestigationRootCause;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System.Reactive.Disposables;


namespace Comet.Application.Investigation.Actions;

public class ActionsViewModel : ViewModelBase, IDisposable
{
    /// <summary>
    /// Collects the stream subscriptions so that Dispose ends them together.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();
    private readonly ICometModalUiService cometModalUiService;
    private readonly IInvestigationActionUiService investigationsActionUiService;
    private readonly IInvestigationStateUiService investigationStateUiService;
    private readonly IRootCauseAnalysisUiService rootCauseAnalysisUiService;

    private List<InvestigationCometFactorNavModel> cometFactors;
    private bool cometLite;
    private bool investigationHasCometFactors;
    private InvestigationCometFactorNavModel selectedCometFactor;
    private bool selectedCometFactorHasARootCause;
    private bool hasLoaded;
    private bool isClosed;

    public ActionsViewModel(IInvestigationActionUiService investigationsActionUiService,
        IInvestigationStateUiService investigationStateUiService,
        ICometModalUiService cometModalUiService,
        IRootCauseAnalysisUiService rootCauseAnalysisUiService)
    {
        this.investigationsActionUiService = investigationsActionUiService;
        this.investigationStateUiService = investigationStateUiService;
        this.cometModalUiService = cometModalUiService;
        this.rootCauseAnalysisUiService = rootCauseAnalysisUiService;
    }

    public List<InvestigationCometFactorNavModel> CometFactors
    {
        set => SetValue(ref cometFactors, value, true);
        get => cometFactors;
    }

    public bool CometLite
    {
        set => SetValue(ref cometLite, value);
        get => cometLite;
    }

    public bool InvestigationHasCometFactors
    {
        set => SetValue(ref investigationHasCometFactors, value);
        get => investigationHasCometFactors;
    }

    public InvestigationCometFactorNavModel SelectedCometFactor
    {
        set => SetValue(ref selectedCometFactor, value, true);
        get => selectedCometFactor;
    }

    public bool SelectedCometFactorHasARootCause
    {
        set => SetValue(ref selectedCometFactorHasARootCause, value);
        get => selectedCometFactorHasARootCause;
    }

    public bool HasLoaded
    {
        set => SetValue(ref hasLoaded, value);
        get => hasLoaded;
    }

    public bool IsClosed
    {
        set => SetValue(ref isClosed, value);
        get => isClosed;
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public async Task InitAsync(Guid investigationId)
    {
        subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
        subscriptionSink.Add(investigationsActionUiService.CometFactors.Subscribe(OnNextCometFactors));
        subscriptionSink.Add(investigationsActionUiService.CurrentCometFactor.Subscribe(OnNextCurrentCometFactor));

        await investigationStateUiService.InitAsync(investigationId);
        await investigationsActionUiService.InitAsync(investigationId);

        // CometFactors is filled by OnNextCometFactors from the subscription above, not by the
        // service call directly. The first factor is selected only when at least one exists, and
        // HasLoaded is set either way.
        if (CometFactors?.Any() == true)
        {
            var firstCometFactor = CometFactors.FirstOrDefault();
            await SelectCometFactor(firstCometFactor);
        }

        HasLoaded = true;
    }

    /// <summary>
    /// Filters the selected factor's root causes to those whose RootCauseLetter equals the key,
    /// then sorts them by RootCauseNumber. For key "A" with causes A2, B1 and A1 it returns A1 then
    /// A2. A factor must already be selected.
    /// </summary>
    public List<InvestigationRootCauseModel> GetRootCausesByKey(KeyValuePair<string, string> constant)
    {
        return selectedCometFactor.InvestigationRootCauses.Where(x => x.RootCauseLetter == constant.Key).OrderBy(x => x.RootCauseNumber).ToList();
    }

    public async void OnNextCometFactors(List<InvestigationCometFactorNavModel> cometFactors)
    {
        // A null list becomes an empty one, so the Any check and later bindings never see null.
        CometFactors = cometFactors ?? new List<InvestigationCometFactorNavModel>();

        InvestigationHasCometFactors = CometFactors.Any();

        // Finds the factor in the new list whose id matches the current selection and reselects
        // it, refreshing that selection with the new data. The lookup runs on the raw argument, so
        // a null list or no matching id gives null, and SelectCometFactor then does nothing.
        var firstCometFactor = cometFactors?.FirstOrDefault(e => e.InvestigationCometFactorId == selectedCometFactor?.InvestigationCometFactorId);
        await SelectCometFactor(firstCometFactor);
    }

    /// <summary>
    /// Sets the property directly instead of calling SelectCometFactor, so no load is started here.
    /// </summary>
    public void OnNextCurrentCometFactor(InvestigationCometFactorNavModel cometFactor)
    {
        SelectedCometFactor = cometFactor;
    }

    public async Task SelectCometFactor(InvestigationCometFactorNavModel selectedCometFactor)
    {
        // A null factor is ignored, which leaves the current selection and the root cause flag
        // unchanged.
        if (selectedCometFactor != null)
        {
            await investigationsActionUiService.LoadCurrentCometFactor(selectedCometFactor.InvestigationCometFactorId);

            rootCauseAnalysisUiService.LoadSelectedCometFactorNav(selectedCometFactor);

            // A null root cause list counts as having no root causes.
            SelectedCometFactorHasARootCause = selectedCometFactor.InvestigationRootCauses?.Any() == true;
        }
    }

    public async Task ShowAddPreventativeActionsModal(InvestigationRootCauseModel investigationRootCauseModel)
    {
        // Passes the selected factor's id together with the chosen root cause's id, so a factor
        // must already be selected.
        await cometModalUiService.ShowPreventativeActionModal(selectedCometFactor.InvestigationCometFactorId, investigationRootCauseModel.InvestigationRootCauseId);
    }

    private void OnNextInvestigation(InvestigationModel investigation)
    {
        // Both flags are copied again from every investigation the stream publishes.
        this.CometLite = investigation.IsComet60;
        IsClosed = investigation.IsClosed;
    }
}
