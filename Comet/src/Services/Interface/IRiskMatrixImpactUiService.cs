using Comet.Model.RiskMatrixImpact;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Client-side contract for risk matrix impacts. The Current lists cover the current
    /// investigation types, while the All lists span every type.
    /// </summary>
    public interface IRiskMatrixImpactUiService : IUiService
    {
        /// <summary>
        /// Observable collection of impact models from the local cache to display in the UI.
        /// </summary>
        IObservable<List<RiskMatrixImpactModel>> AllRiskMatrixImpacts { get; }

        /// <summary>
        /// Observable collection of impact models from the local cache to display in the UI.
        /// </summary>
        IObservable<List<RiskMatrixImpactModel>> CurrentRiskMatrixImpacts { get; }

        /// <summary>
        /// Create the impact on the SERVER.
        /// </summary>
        /// <param name="updateModel"></param>
        /// <returns></returns>
        Task CreateRiskMatrixImpact(RiskMatrixImpactUpdateModel updateModel);

        /// <summary>
        /// Update the impact on the SERVER.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="updateModel"></param>
        /// <returns></returns>
        Task UpdateRiskMatrixImpact(Guid id, RiskMatrixImpactUpdateModel updateModel);

        /// <summary>
        /// Delete the impact on the SERVER.
        /// </summary>
        /// <param name="riskMatrixImpactId"></param>
        /// <returns></returns>
        Task DeleteRiskMatrixImpactAsync(Guid riskMatrixImpactId);

        /// <summary>
        /// Pass-through function that gets a list of impact models from the SERVER.
        /// </summary>
        /// <returns></returns>
        Task<List<RiskMatrixImpactModel>> GetCurrentRiskMatrixImpacts();

        /// <summary>
        /// Pass-through function that gets a list of impact models from the SERVER.
        /// </summary>
        /// <returns></returns>
        Task<List<RiskMatrixImpactModel>> GetAll();

        /// <summary>
        /// Function that gets a list of impact models from the SERVER.
        /// Adds those models to this.RiskMatrixImpacts.
        /// </summary>
        /// <returns></returns>
        Task LoadCurrentRiskMatrixImpactsAsync();

        /// <summary>
        /// Function that gets a list of impact models from the SERVER.
        /// Adds those models to this.RiskMatrixImpacts.
        /// </summary>
        /// <returns></returns>
        Task LoadAllRiskMatrixImpactsAsync();

        /// <summary>
        /// Updates the order of a given impact.
        /// </summary>
        /// <param name="id">The id of the impact to update.</param>
        /// <param name="order">The new order value of the impact.</param>
        /// <returns>A Task object.</returns>
        Task Reorder(Guid id, int order);
    }
}
