/*
 * Declares category calls. GetAllAsync takes a flag that decides whether deleted categories are
 * included, and two delete methods exist, one taking an id and one taking a category id.
 */
using Comet.Model.Category;

namespace Comet.RestServices.Interfaces;

public interface ICategoryRestService
{
    Task DeleteAsync(Guid id);
    Task<List<CategoryModel>> GetAllAsync(bool includeDeleted);
    Task<CategoryUpdateModel> GetByIdAsync(Guid id);
    Task<CategoryModel> PostAsync(CategoryUpdateModel model);
    Task<CategoryUpdateModel> PutAsync(Guid id, CategoryUpdateModel model);
    Task DeleteCategoryAsync(Guid categoryId);
}
