/*
 * Keeps risk matrix likelihoods for the UI in two replayed streams, the full set and the current
 * set, and each hands its latest list to new subscribers. Every create, update or delete awaits
 * its REST call and then republishes the current set. The full set is published only by
 * LoadAllRiskMatrixLikelihoodsAsync. Reorder publishes the list the server returns as the new
 * current set. The Get methods return lists to the caller and leave both streams alone.
 */
using Comet.Model.RiskMatrixLikelihood;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System.Reactive.Subjects;
using System.Reactive.Linq;

namespace Comet.Services;
public class RiskMatrixLikelihoodUiService : IRiskMatrixLikelihoodUiService, IUiService

{
    private readonly IRiskMatrixLikelihoodRestService riskMatrixLikelihoodRestService;
    /// <summary>
    /// Emits nothing to subscribers until LoadAllRiskMatrixLikelihoodsAsync runs, and edits made
    /// through this class do not refresh it.
    /// </summary>
    private readonly ReplaySubject<List<RiskMatrixLikelihoodModel>> allRiskMatrixLikelihoods = new(1);
    private readonly ReplaySubject<List<RiskMatrixLikelihoodModel>> currentRiskMatrixLikelihoods = new(1);
    
    public RiskMatrixLikelihoodUiService(IRiskMatrixLikelihoodRestService riskMatrixLikelihoodRestService)
    {
        this.riskMatrixLikelihoodRestService = riskMatrixLikelihoodRestService;
    }

    #region Observables
    public IObservable<List<RiskMatrixLikelihoodModel>> AllRiskMatrixLikelihoods => allRiskMatrixLikelihoods.AsObservable();
    public IObservable<List<RiskMatrixLikelihoodModel>> CurrentRiskMatrixLikelihoods => currentRiskMatrixLikelihoods.AsObservable();

    #endregion

    public async Task CreateRiskMatrixLikelihood(RiskMatrixLikelihoodUpdateModel updateModel)
    {
        await riskMatrixLikelihoodRestService.CreateRiskMatrixLikelihoodAsync(updateModel);
        await LoadCurrentRiskMatrixLikelihoodsAsync();
    }

    /// <summary>
    /// updates the order of the given Likelihood
    /// </summary>
    /// <param name="id">guid of the Likelihood</param>
    /// <param name="order">order to be given</param>
    public async Task Reorder(Guid id, int order)
    {
       // One request both applies the new order and returns the list that subscribers to the
       // current set then receive.
       var response = await riskMatrixLikelihoodRestService.Reorder(id, order);
        currentRiskMatrixLikelihoods.OnNext(response);
    }

    public async Task UpdateRiskMatrixLikelihood(Guid id, RiskMatrixLikelihoodUpdateModel updateModel)
    {
        await riskMatrixLikelihoodRestService.UpdateRiskMatrixLikelihoodAsync(id, updateModel);
        // The refetch runs only after the update succeeds, so a failed update leaves the current
        // set unchanged.
        await LoadCurrentRiskMatrixLikelihoodsAsync();
        
    }

    public async Task DeleteRiskMatrixLikelihoodAsync(Guid riskMatrixLikelihoodId)
    {
        await riskMatrixLikelihoodRestService.DeleteAsync(riskMatrixLikelihoodId);
        // The reload runs only if the delete call completes without throwing.
        await LoadCurrentRiskMatrixLikelihoodsAsync();
    }

    public async Task<List<RiskMatrixLikelihoodModel>> GetCurrentRiskMatrixLikelihoods()
    {
        return await riskMatrixLikelihoodRestService.GetAllCurrent();
    }

    public async Task<List<RiskMatrixLikelihoodModel>> GetAll()
    {
        return await riskMatrixLikelihoodRestService.GetAll();
    }

    public async Task LoadCurrentRiskMatrixLikelihoodsAsync()
    {
        var riskMatrixLikelihoods = await this.GetCurrentRiskMatrixLikelihoods();
        this.currentRiskMatrixLikelihoods.OnNext(riskMatrixLikelihoods);
    }

    public async Task LoadAllRiskMatrixLikelihoodsAsync()
    {
        var riskMatrixLikelihoods = await this.GetAll();
        // This pushes the GetAll result, which is fetched separately from the current set, so the
        // two streams can come from different moments.
        this.allRiskMatrixLikelihoods.OnNext(riskMatrixLikelihoods);
    }
}
