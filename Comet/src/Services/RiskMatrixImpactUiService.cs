/*
 * Manages risk matrix impacts for the UI with two replayed streams, one for the current impacts
 * and one for all impacts. Create, update and delete refresh only the current stream. Reorder
 * pushes the server's reordered list into that stream directly. The all stream changes only when
 * LoadAllRiskMatrixImpactsAsync is called, so after an edit it holds the list from its last load.
 */
using Comet.Model.RiskMatrixImpact;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System.Reactive.Subjects;
using System.Reactive.Linq;

namespace Comet.Services;

public class RiskMatrixImpactUiService : IRiskMatrixImpactUiService, IUiService
{
    private readonly IRiskMatrixImpactRestService riskMatrixImpactRestService;
    /// <summary>
    /// Fed only by LoadAllRiskMatrixImpactsAsync; no create, update, delete or reorder here
    /// refreshes it.
    /// </summary>
    private readonly ReplaySubject<List<RiskMatrixImpactModel>> allRiskMatrixImpacts = new(1);
    private readonly ReplaySubject<List<RiskMatrixImpactModel>> currentRiskMatrixImpacts = new(1);
    
    public RiskMatrixImpactUiService(IRiskMatrixImpactRestService riskMatrixImpactRestService)
    {
        this.riskMatrixImpactRestService = riskMatrixImpactRestService;
    }

    #region Observables
    public IObservable<List<RiskMatrixImpactModel>> AllRiskMatrixImpacts => allRiskMatrixImpacts.AsObservable();
    public IObservable<List<RiskMatrixImpactModel>> CurrentRiskMatrixImpacts => currentRiskMatrixImpacts.AsObservable();

    #endregion

    public async Task CreateRiskMatrixImpact(RiskMatrixImpactUpdateModel updateModel)
    {
        await riskMatrixImpactRestService.CreateRiskMatrixImpactAsync(updateModel);
        await LoadCurrentRiskMatrixImpactsAsync();
    }

    /// <summary>
    /// updates the order of the given Impact
    /// </summary>
    /// <param name="id">guid of the Impact</param>
    /// <param name="order">order to be given</param>
    public async Task Reorder(Guid id, int order)
    {
       // The response goes straight into the current stream, without a separate GetAllCurrent
       // fetch.
       var response = await riskMatrixImpactRestService.Reorder(id, order);
        currentRiskMatrixImpacts.OnNext(response);
    }

    public async Task UpdateRiskMatrixImpact(Guid id, RiskMatrixImpactUpdateModel updateModel)
    {
        await riskMatrixImpactRestService.UpdateRiskMatrixImpactAsync(id, updateModel);
        // The reload runs only if the update call completes without throwing; otherwise nothing is
        // pushed.
        await LoadCurrentRiskMatrixImpactsAsync();
        
    }

    public async Task DeleteRiskMatrixImpactAsync(Guid riskMatrixImpactId)
    {
        await riskMatrixImpactRestService.DeleteAsync(riskMatrixImpactId);
        await LoadCurrentRiskMatrixImpactsAsync();
    }

    /// <summary>
    /// This returns the list to the caller without pushing to either stream.
    /// LoadCurrentRiskMatrixImpactsAsync wraps it to publish.
    /// </summary>
    public async Task<List<RiskMatrixImpactModel>> GetCurrentRiskMatrixImpacts()
    {
        return await riskMatrixImpactRestService.GetAllCurrent();
    }

    public async Task<List<RiskMatrixImpactModel>> GetAll()
    {
        return await riskMatrixImpactRestService.GetAll();
    }

    public async Task LoadCurrentRiskMatrixImpactsAsync()
    {
        var riskMatrixImpacts = await this.GetCurrentRiskMatrixImpacts();
        this.currentRiskMatrixImpacts.OnNext(riskMatrixImpacts);
    }

    public async Task LoadAllRiskMatrixImpactsAsync()
    {
        var riskMatrixImpacts = await this.GetAll();
        this.allRiskMatrixImpacts.OnNext(riskMatrixImpacts);
    }
}
