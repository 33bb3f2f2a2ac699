/*
 * Keeps the selected factor id in step with two UI service streams, one for root-cause navigation
 * and one for human factors. Whichever stream emits last sets the id. Init starts both
 * subscriptions and Dispose ends them together. Each change goes through SetValue, which the
 * owning component relies on for property-change notifications.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Comet.Model.InvestigationCometFactor;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.Investigation.CometFactorNav;

public class CometFactorNavViewModel(
    IRootCauseAnalysisUiService rootCauseAnalysisUiService,
    IHumanFactorAnalysisUiService humanFactorAnalysisUiService)
    : ViewModelBase, IDisposable
{
    /// <summary>
    /// Holds both subscriptions so one Dispose call releases them together.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();
    private Guid selectedcometFactorId;

    public Guid SelectedCometFactorId
    {
        get => selectedcometFactorId;
        set => SetValue(ref selectedcometFactorId, value);
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    /// <summary>
    /// Each call adds a new pair of subscriptions, so call it once per instance.
    /// </summary>
    public void Init()
    {
        subscriptionSink.Add(rootCauseAnalysisUiService.CurrentCometFactorNav
            .Subscribe(OnNextSelectedCometFactorNav));

        subscriptionSink.Add(humanFactorAnalysisUiService.CurrentHumanFactor
            .Subscribe(OnNextSelectedHumanFactorNav));
    }

    private void OnNextSelectedCometFactorNav(InvestigationCometFactorNavModel incomingNavModel)
    {
        // A null model maps to Guid.Empty, meaning no factor is selected.
        SelectedCometFactorId = incomingNavModel?.InvestigationCometFactorId ?? Guid.Empty;
    }

    private void OnNextSelectedHumanFactorNav(InvestigationCometFactorNavModel incomingNavModel)
    {
        SelectedCometFactorId = incomingNavModel?.InvestigationCometFactorId ?? Guid.Empty;
    }
}
