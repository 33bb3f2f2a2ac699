using Comet.Model.Category;
using Comet.Model.RiskMatrixCategory;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Client-side contract for risk matrix categories. The Get methods return lists directly,
    /// while the Load method publishes to the stream.
    /// </summary>
    public interface IRiskMatrixCategoryUiService : IUiService
    {
        /// <summary>
        /// Categories cached for the UI, filled by LoadRiskMatrixCategoriesAsync.
        /// </summary>
        IObservable<List<RiskMatrixCategoryModel>> RiskMatrixCategories { get; }

        /// <summary>
        /// Creates a new risk matrix category.
        /// </summary>
        /// <param name="updateModel">RiskMatrixCategoryUpdateModel</param>
        /// <returns>A Task object.</returns>
        Task CreateRiskMatrixCategory(RiskMatrixCategoryUpdateModel updateModel);

        /// <summary>
        /// Updates a given risk matrix category.
        /// </summary>
        /// <param name="id">The ID of the risk matrix category.</param>
        /// <param name="updateModel">RiskMatrixCategoryUpdateModel - An update to the risk matrix category.</param>
        /// <returns>A Task object.</returns>
        Task UpdateRiskMatrixCategory(Guid id, RiskMatrixCategoryUpdateModel updateModel);

        /// <summary>
        /// Deletes a given risk matrix category.
        /// </summary>
        /// <param name="riskMatrixCategoryId">The ID of the risk matrix category.</param>
        /// <returns>A Task object.</returns>
        Task DeleteRiskMatrixCategoryAsync(Guid riskMatrixCategoryId);

        /// <summary>
        /// Returns a list of ALL risk matrix categories for the list of current investigation types.
        /// </summary>
        /// <returns>
        /// List(RiskMatrixCategoryModel) - A list of risk matrix categories.
        /// </returns>
        Task<List<RiskMatrixCategoryModel>> GetCurrentRiskMatrixCategories();

        /// <summary>
        /// Returns a list of ALL risk matrix categories regardless of current active investigation types.
        /// </summary>
        /// <returns>
        /// List(RiskMatrixCategoryModel) - A list of risk matrix categories.
        /// </returns>
        Task<List<RiskMatrixCategoryModel>> GetAll();

        /// <summary>
        /// Sets the category's order value to the given position.
        /// </summary>
        Task Reorder(Guid id, int order);
        
        /// <summary>
        /// Loads the categories into the RiskMatrixCategories stream.
        /// </summary>
        Task LoadRiskMatrixCategoriesAsync();
    }
}
