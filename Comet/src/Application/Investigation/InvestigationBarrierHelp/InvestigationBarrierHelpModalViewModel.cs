/*
 * Exposes the current investigation's type and barrier control type to the barrier help modal.
 * Init subscribes to the state service's CurrentInvestigation stream. Each emitted investigation
 * overwrites both properties through OnNextInvestigation, and Dispose ends that subscription.
 */
#region using

using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.Investigation;
using Comet.Resources;
using Comet.Shared.Abstractions;
using System;
using System.Reactive.Disposables;

#endregion

namespace Comet.Application.Investigation.InvestigationBarrierHelp;

public class InvestigationBarrierHelpModalViewModel : ViewModelBase, IDisposable
{
    private readonly IInvestigationStateUiService investigationStateUiService;
    private readonly CompositeDisposable subscriptionSink = new();
    private string barrierControlType;
    private string investigationType;

    public InvestigationBarrierHelpModalViewModel(IInvestigationStateUiService investigationStateUiService)
    {
        this.investigationStateUiService = investigationStateUiService;
    }

    public string BarrierControlType
    {
        get => barrierControlType;
        set => SetValue(ref barrierControlType, value);
    }

    public string InvestigationType
    {
        get => investigationType;
        set => SetValue(ref investigationType, value);
    }

    public void Dispose()
    {
        subscriptionSink?.Dispose();
    }

    public void Init(Guid investigationId)
    {
        // Each call adds another subscription, so after repeated Init calls every emission runs
        // OnNextInvestigation once per call.
        subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
    }

    public void OnNextInvestigation(InvestigationModel investigation)
    {
        // Both values come from the latest emitted investigation; earlier values are replaced, not
        // merged.
        InvestigationType = investigation.Type;
        BarrierControlType = investigation.BarrierControlType;
    }
}
