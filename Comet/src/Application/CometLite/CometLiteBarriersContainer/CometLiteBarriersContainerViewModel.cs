/*
 * Mirrors the barrier list that the investigation barrier UI service publishes for an
 * investigation. InitAsync subscribes to the service's InvestigationBarriers stream first and then
 * asks the service to load, so every pushed list replaces InvestigationBarriers and raises a
 * property change. The subscription lives in subscriptionSink until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Model.InvestigationBarrier;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.CometLite.CometLiteBarriersContainer;

public class CometLiteBarriersContainerViewModel : ViewModelBase, IDisposable
{
    private readonly IInvestigationBarrierUiService investigationBarrierUiService;
    
    public List<InvestigationBarrierModel> InvestigationBarriers
    {
        get => investigationBarriers;
        set => SetValue(ref investigationBarriers, value);
    }

    private List<InvestigationBarrierModel> investigationBarriers;
    /// <summary>
    /// False when the list is null or empty; true only once at least one barrier has arrived.
    /// </summary>
    public bool BarriersLoaded => InvestigationBarriers?.Any() == true;
    
    private CompositeDisposable subscriptionSink = new();

    public CometLiteBarriersContainerViewModel(IInvestigationBarrierUiService investigationBarrierUiService)
    {
        this.investigationBarrierUiService = investigationBarrierUiService;
    }

    public async Task InitAsync(Guid investigationId)
    {
        // The subscription must exist before the loads run, or a list published during them could
        // be missed.
        subscriptionSink.Add(investigationBarrierUiService.InvestigationBarriers.Subscribe(OnNextInvestigationBarriers));
        await investigationBarrierUiService.LoadBarriersAsInvestigationBarriers();
        await investigationBarrierUiService.LoadInvestigationBarriersAsync(investigationId);
    }
    
    public void OnNextInvestigationBarriers(List<InvestigationBarrierModel> incomingBarriers)
    {
        InvestigationBarriers = incomingBarriers;
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }
}
