using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.Category;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Interface of Categories Ui Service
    /// </summary>
    public interface ICategoriesUiService : IUiService
    {
        /// <summary>
        /// Gets Categories Values
        /// </summary>
        IObservable<List<CategoryModel>> Categories { get; }
        /// <summary>
        /// Loads Categories
        /// </summary>
        /// <returns></returns>
        Task LoadCategories();
        /// <summary>
        /// Creates Categories
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        Task CreateCategoryAsync(CategoryUpdateModel category);
        /// <summary>
        /// Gets all the Categories
        /// </summary>
        /// <returns></returns>
        Task<List<CategoryModel>> GetAllCategoriesAsync();
        /// <summary>
        /// Gets Categories By Id
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        Task<CategoryUpdateModel> GetByIdAsync(Guid categoryId);
        /// <summary>
        /// Updates Category
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="updateModel"></param>
        /// <returns></returns>
        Task UpdateCategoryAsync(Guid categoryId, CategoryUpdateModel updateModel);
        /// <summary>
        /// Deletes Category
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        Task DeleteCategoryAsync(Guid categoryId);
    }
}
