/*
 * Asynchronous contract for risk matrix categories, with create, update, delete, two list calls,
 * fetch by id and reordering.
 */
using Comet.Model.RiskMatrixCategory;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface IRiskMatrixCategoryRestService : ITransientService
    {
        /// <summary>
        /// Create and update return no model, so callers must fetch again to see the stored
        /// category.
        /// </summary>
        Task CreateRiskMatrixCategoryAsync(RiskMatrixCategoryUpdateModel model);
        Task UpdateRiskMatrixCategoryAsync(Guid id, RiskMatrixCategoryUpdateModel model);
        Task DeleteAsync(Guid id);
        Task<List<RiskMatrixCategoryModel>> GetAll();
        Task<List<RiskMatrixCategoryModel>> GetAllCurrent();
        Task<RiskMatrixCategoryModel> GetByIdAsync(Guid id);
        /// <summary>
        /// Moves one category to the given order position and returns a category list.
        /// </summary>
        Task<List<RiskMatrixCategoryModel>> Reorder(Guid id, int order);
    }
}
