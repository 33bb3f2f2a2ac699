/*
 * Holds the root cause analysis page state, fed by three service streams that InitAsync subscribes
 * to before loading the investigation, the comet factors and the comet-lite notes. Each new factor
 * list keeps the current selection if that factor is still present, otherwise selects the first.
 * The choice is pushed to both the root cause and human factor services. The current-factor stream
 * then sets CurrentCometFactorNav and the selected event name. Investigation updates set the audit
 * flag and grid class, and can load comet-lite notes for the first event and the audit behind the
 * first finding.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.Investigation;
using Comet.Model.InvestigationCometFactor;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System.Reactive.Disposables;

namespace Comet.Application.Investigation.RootCauseAnalysis;

public class RootCauseAnalysisViewModel : ViewModelBase, IDisposable
{
    private readonly IAuditStateUiService auditStateUiService;
    private readonly IInvestigationStateUiService investigationStateUiService;
    private readonly IRootCauseAnalysisUiService rootCauseAnalysisUiService;
    private readonly IHumanFactorAnalysisUiService humanFactorAnalysisUiService;
    /// <summary>
    /// One container for every subscription made in InitAsync, disposed together in Dispose.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = [];

    private List<InvestigationCometFactorNavModel> cometFactors;
    private bool cometLite;
    private bool hasLoaded;
    private bool hasCometFactors;
    private Guid investigationId;
    private bool isAuditInvestigation;
    private string rcaGridClass;

    private string selectedEventName;
    private InvestigationCometFactorNavModel currentCometFactorNav;

    public RootCauseAnalysisViewModel(
        IRootCauseAnalysisUiService rootCauseAnalysisUiService,
        IInvestigationStateUiService investigationStateUiService,
        IAuditStateUiService auditStateUiService,
        IHumanFactorAnalysisUiService humanFactorAnalysisUiService)
    {
        this.rootCauseAnalysisUiService = rootCauseAnalysisUiService;
        this.investigationStateUiService = investigationStateUiService;
        this.auditStateUiService = auditStateUiService;
        this.humanFactorAnalysisUiService = humanFactorAnalysisUiService;
    }

    public Guid InvestigationId { get => investigationId; set => SetValue(ref investigationId, value); }

    public List<InvestigationCometFactorNavModel> CometFactors
    {
        get => cometFactors;
        set => SetValue(ref cometFactors, value, true);
    }

    public bool CometLite { get => cometLite; set => SetValue(ref cometLite, value); }

    public bool HasLoaded { get => hasLoaded; set => SetValue(ref hasLoaded, value); }

    public bool HasCometFactors { get => hasCometFactors; set => SetValue(ref hasCometFactors, value); }

    public bool IsAuditInvestigation { get => isAuditInvestigation; set => SetValue(ref isAuditInvestigation, value); }

    public string RcaGridClass { get => rcaGridClass; set => SetValue(ref rcaGridClass, value); }

    public InvestigationCometFactorNavModel CurrentCometFactorNav
    {
        get => currentCometFactorNav;
        set => SetValue(ref currentCometFactorNav, value, true);
    }

    public string SelectedEventName { get => selectedEventName; set => SetValue(ref selectedEventName, value); }

    public void Dispose()
    {
        subscriptionSink?.Dispose();
    }

    public async Task InitAsync(Guid investigationId)
    {
        // Writes the field directly, so the InvestigationId setter and its SetValue call are
        // skipped.
        this.investigationId = investigationId;

        subscriptionSink.Add(
            investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation)
        );

        subscriptionSink.Add(
            rootCauseAnalysisUiService.CometFactors.Subscribe(OnNextCometFactors)
        );

        subscriptionSink.Add(
            rootCauseAnalysisUiService.CurrentCometFactorNav.Subscribe(OnNextSelectedCometFactorNav)
        );

        // The loads run in sequence after subscribing, so the handlers below receive what the
        // services emit; HasLoaded turns true only after all three complete.
        await investigationStateUiService.InitAsync(investigationId);

        await rootCauseAnalysisUiService.LoadCometFactorsAsync(investigationId);

        await rootCauseAnalysisUiService.LoadCometLiteNotesAsync(investigationId);

        HasLoaded = true;
    }

    /// <summary>
    /// Sends the same factor to both services so the root cause and human factor panels follow one
    /// selection.
    /// </summary>
    public void SelectCometFactor(InvestigationCometFactorNavModel selectedCometFactor)
    {
        rootCauseAnalysisUiService.LoadSelectedCometFactorNav(selectedCometFactor);

        humanFactorAnalysisUiService.LoadCurrentHumanFactor(selectedCometFactor);
    }

    private void OnNextCometFactors(List<InvestigationCometFactorNavModel> cometFactors)
    {
        // A null list is treated as empty, which sets HasCometFactors false and leaves the current
        // selection unchanged.
        CometFactors = cometFactors ?? [];

        HasCometFactors = CometFactors.Any();

        if (!HasCometFactors)
            return;

        // Keeps the selection stable across reloads. With factors A, B and C and B current, B is
        // selected again. If B is no longer in the list, or nothing is current yet, A is selected.
        var nextCometFactorNav = CurrentCometFactorNav is null
            ? CometFactors.First()
            : CometFactors.FirstOrDefault(cf =>
                cf.InvestigationCometFactorId == CurrentCometFactorNav.InvestigationCometFactorId)
                    ?? CometFactors.First();

        SelectCometFactor(nextCometFactorNav);
    }

    private void OnNextInvestigation(InvestigationModel investigation)
    {
        // True only when Findings is non-null and has at least one entry.
        IsAuditInvestigation = investigation.Findings?.Any() == true;
        // The notepad-style grid class is chosen for comet-lite or audit investigations, and the
        // standard grid class otherwise.
        RcaGridClass = CometLite || IsAuditInvestigation ? "rca-notepad-grid" : "rca-grid";

        // This implementation is not ideal, the view model has a lot of responsabilities here.
        if (!CometLite || investigation.InvestigationEvents == null || !investigation.InvestigationEvents.Any())
        {
            return;
        }

        // Only the first event is used to load the comet-lite notes.
        var eventId = investigation.InvestigationEvents.First().InvestigationEventId;

        rootCauseAnalysisUiService.LoadCometLiteNotesAsync(eventId);

        if (!investigation.FromAudit)
        {
            return;
        }

        // Only the first finding is used, and no audit is loaded when there are no findings.
        AuditSectionQuestionFindingModel selectedFinding = investigation.Findings?.FirstOrDefault();
        if (selectedFinding is not null)
        {
            auditStateUiService.LoadAuditFromFindingId(selectedFinding.AuditSectionQuestionFindingId);
        }
    }

    private void OnNextSelectedCometFactorNav(InvestigationCometFactorNavModel incomingNavModel)
    {
        // Also copies the chosen factor's Description into the selected event name shown by the
        // page.
        CurrentCometFactorNav = incomingNavModel;
        SelectedEventName = incomingNavModel.Description;
    }
}
