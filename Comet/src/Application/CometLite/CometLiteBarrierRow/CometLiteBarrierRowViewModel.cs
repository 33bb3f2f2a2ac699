/*
 * Handles the actions available on one barrier row of an investigation: removing the barrier, or
 * setting its status code and sending it through the investigation barrier UI service. The
 * injected service is the only state the view model holds.
 */
using System;
using Comet.Model.InvestigationBarrier;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System.Threading.Tasks;

namespace Comet.Application.CometLite.CometLiteBarrierRow;

public class CometLiteBarrierRowViewModel : ViewModelBase
{
    private readonly IInvestigationBarrierUiService investigationBarrierUiService;
    
    public CometLiteBarrierRowViewModel(IInvestigationBarrierUiService investigationBarrierUiService)
    {
        this.investigationBarrierUiService = investigationBarrierUiService;
    }

    public void Init()
    {
    }
    
    public async Task RemoveBarrierFromInvestigationAsync(Guid barrierId, Guid investigationId)
    {
        await investigationBarrierUiService.DeleteInvestigationBarrierAsync(barrierId, investigationId);
    }
    
    public async Task SetBarrierToEffective(InvestigationBarrierModel barrier)
    {
        // The status is set on the caller's own model instance before the update call, so that
        // object already holds the new code even if the update throws. The other two setters work
        // the same way.
        barrier.Status = "EFF";
        await investigationBarrierUiService.UpdateInvestigationBarrierAsync(barrier);
    }
    
    public async Task SetBarrierToMissing(InvestigationBarrierModel barrier)
    {
        barrier.Status = "MIS";
        await investigationBarrierUiService.UpdateInvestigationBarrierAsync(barrier);
    }
    
    public async Task SetBarrierToFailed(InvestigationBarrierModel barrier)
    {
        barrier.Status = "FAI";
        await investigationBarrierUiService.UpdateInvestigationBarrierAsync(barrier);
    }
}
