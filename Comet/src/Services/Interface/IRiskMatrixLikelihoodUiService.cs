using Comet.Model.RiskMatrixLikelihood;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Client-side contract for risk matrix likelihoods. The Current lists cover the current
    /// investigation types, while the All lists span every type.
    /// </summary>
    public interface IRiskMatrixLikelihoodUiService : IUiService
    {
        /// <summary>
        /// Observable collection of likelihood models from the local cache to display in the UI.
        /// </summary>
        IObservable<List<RiskMatrixLikelihoodModel>> AllRiskMatrixLikelihoods { get; }

        /// <summary>
        /// Observable collection of likelihood models from the local cache to display in the UI.
        /// </summary>
        IObservable<List<RiskMatrixLikelihoodModel>> CurrentRiskMatrixLikelihoods { get; }

        /// <summary>
        /// Create the likelihood on the SERVER.
        /// </summary>
        /// <param name="updateModel"></param>
        /// <returns></returns>
        Task CreateRiskMatrixLikelihood(RiskMatrixLikelihoodUpdateModel updateModel);

        /// <summary>
        /// Update the likelihood on the SERVER.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="updateModel"></param>
        /// <returns></returns>
        Task UpdateRiskMatrixLikelihood(Guid id, RiskMatrixLikelihoodUpdateModel updateModel);

        /// <summary>
        /// Delete the likelihood on the SERVER.
        /// </summary>
        /// <param name="riskMatrixLikelihoodId"></param>
        /// <returns></returns>
        Task DeleteRiskMatrixLikelihoodAsync(Guid riskMatrixLikelihoodId);

        /// <summary>
        /// Pass-through function that gets a list of likelihood models from the SERVER.
        /// </summary>
        /// <returns></returns>
        Task<List<RiskMatrixLikelihoodModel>> GetCurrentRiskMatrixLikelihoods();

        /// <summary>
        /// Gets all the likelihood from the server
        /// </summary>
        /// <returns></returns>
        Task<List<RiskMatrixLikelihoodModel>> GetAll();

        /// <summary>
        /// Function that gets a list of likelihood models from the SERVER.
        /// Adds those models to this.RiskMatrixLikelihoods.
        /// </summary>
        /// <returns></returns>
        Task LoadCurrentRiskMatrixLikelihoodsAsync();

        /// <summary>
        /// Loads all likelihoods from the server
        /// </summary>
        /// <returns></returns>
        Task LoadAllRiskMatrixLikelihoodsAsync();

        /// <summary>
        /// Updates the order of a given likelihood.
        /// </summary>
        /// <param name="id">The id of the likelihood to update.</param>
        /// <param name="order">The new order value of the likelihood.</param>
        /// <returns>A Task object.</returns>
        Task Reorder(Guid id, int order);
    }
}
