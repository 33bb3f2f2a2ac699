/*
 * Reads and writes categories through the "category" routes of the shared rest service. Most
 * methods log a failure and return null. DeleteAsync instead logs and then throws a new Exception
 * with a fixed user-facing message, so its callers must catch. There are two deletion paths:
 * DeleteAsync goes through restService.DeleteAsync, while DeleteCategoryAsync PUTs an empty
 * CategoryUpdateModel to "category/delete/{id}" and swallows failures.
 */
using Comet.Model.Category;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

public class CategoryRestService : RestServiceBase, ICategoryRestService, ITransientService
{
    private readonly IRestService restService;

    public CategoryRestService(IRestService restService, ILogger<CategoryRestService> logger) : base(logger)
    {
        this.restService = restService;
    }

    public async Task DeleteAsync(Guid id)
    {
        try
        {
            await restService.DeleteAsync("category", id);
        }
        catch (Exception ex)
        {
            LogException(ex);
            // The original exception is logged first and then replaced, so callers see only this
            // message; the original is not attached as the inner exception.
            throw new Exception("This Category cannot be deleted and may be in use.");
        }
    }

    public async Task<List<CategoryModel>> GetAllAsync(bool includeDeleted)
    {
        try
        {
            var url = "category";

            // Only true adds the query string; false sends the bare route, giving "category"
            // versus "category?includeDeleted=true".
            if (includeDeleted)
            {
                url += "?includeDeleted=true";
            }

            return await restService.GetAllAsync<CategoryModel>(url);

        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<CategoryUpdateModel> GetByIdAsync(Guid id)
    {
        try
        {
            return await restService.GetByIdAsync<CategoryUpdateModel>($"category/{id}");

        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<CategoryModel> PostAsync(CategoryUpdateModel model)
    {
        try
        {
            return await restService.PostAsync<CategoryModel, CategoryUpdateModel>("category", model);

        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<CategoryUpdateModel> PutAsync(Guid id, CategoryUpdateModel model)
    {
        try
        {
            model = await restService.PutAsync<CategoryUpdateModel>($"category/{id}", model);
            return model;
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task DeleteCategoryAsync(Guid categoryId)
    {
        try
        {
            // Empty body; the category id travels only in the route.
            var model = new CategoryUpdateModel();
            await restService.PutAsync<CategoryModel>($"category/delete/{categoryId}", model);
        }
        catch (Exception ex)
        {
            LogException(ex);
        }
    }
}
