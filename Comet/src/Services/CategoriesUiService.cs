using Comet.Model.Category;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Comet.Services;

/// <summary>
/// Provides UI services for managing categories, including loading, creating, and updating categories.
/// </summary>
public class CategoriesUiService : ICategoriesUiService
{
    private readonly ICategoryRestService categoryRestService;
    private readonly ReplaySubject<List<CategoryModel>> categoriesSubject = new(1);

    /// <summary>
    /// Initializes a new instance of the <see cref="CategoriesUiService"/> class.
    /// </summary>
    /// <param name="categoryRestService">The REST service for category operations.</param>
    public CategoriesUiService(ICategoryRestService categoryRestService)
    {
        this.categoryRestService = categoryRestService;
    }

    /// <summary>
    /// Gets an observable sequence of all categories.
    /// </summary>
    public IObservable<List<CategoryModel>> Categories => categoriesSubject.AsQbservable();

    /// <summary>
    /// Loads all categories to the observable subject.
    /// </summary>
    public async Task LoadCategories()
    {
        // The whole list is replaced on each load; subscribers never receive partial updates.
        categoriesSubject.OnNext(await GetAllCategoriesAsync());
    }

    /// <summary>
    /// Creates a new category and reloads the categories.
    /// </summary>
    /// <param name="category">The category to create.</param>
    public async Task CreateCategoryAsync(CategoryUpdateModel category)
    {
        await categoryRestService.PostAsync(category);
        await LoadCategories();
    }

    /// <summary>
    /// Retrieves all categories.
    /// </summary>
    /// <returns>A list of all categories (including inactive).</returns>
    public async Task<List<CategoryModel>> GetAllCategoriesAsync()
    {
        // Passing false here includes inactive categories, so admin screens can see and re-enable
        // them.
        return await categoryRestService.GetAllAsync(false);
    }

    /// <summary>
    /// Retrieves a category by its ID.
    /// </summary>
    /// <param name="categoryId">The unique identifier of the category.</param>
    /// <returns>
    /// The <see cref="CategoryUpdateModel"/> corresponding to the category if found; otherwise, null.
    /// </returns>
    public async Task<CategoryUpdateModel?> GetByIdAsync(Guid categoryId)
    {
        return await categoryRestService.GetByIdAsync(categoryId);
    }

    /// <summary>
    /// Updates an existing category and reloads the categories.
    /// </summary>
    /// <param name="categoryId">The unique identifier of the category to update.</param>
    /// <param name="updateModel">The updated category model.</param>
    public async Task UpdateCategoryAsync(Guid categoryId, CategoryUpdateModel updateModel)
    {
        await categoryRestService.PutAsync(categoryId, updateModel);
        await LoadCategories();
    }

    /// <summary>
    /// Soft deletes a category and reloads the categories.
    /// </summary>
    /// <param name="categoryId">The unique identifier of the category to delete.</param>
    public async Task DeleteCategoryAsync(Guid categoryId)
    {
        // The list is reloaded after the delete, so the removed category's new state comes from
        // the server rather than being removed locally.
        await categoryRestService.DeleteCategoryAsync(categoryId);

        await LoadCategories();
    }
}
