/*
 * Reads, creates, updates and deletes change records through the "change" routes of the shared
 * rest service, with "change/essentials" as a second list read. Each method awaits one call.
 * Failures are logged and return null, except in DeleteAsync, which logs and then throws a new
 * Exception carrying only a fixed message. Create posts a ChangeUpdateModel and gets a ChangeModel
 * back, while update and get-by-id both use ChangeUpdateModel.
 */
using Comet.Model.Change;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

public class ChangeRestService : RestServiceBase, IChangeRestService, ITransientService
{
    private readonly IRestService restService;

    public ChangeRestService(IRestService restService, ILogger<ChangeRestService> logger) : base(logger)
    {
        this.restService = restService;
    }

    public async Task DeleteAsync(Guid id)
    {
        try
        {
            await restService.DeleteAsync("change", id);
        }
        catch (Exception ex)
        {
            LogException(ex);
            // Callers must catch this; the logged original is the only record of the underlying
            // cause.
            throw new Exception("This Change cannot be deleted");
        }
    }

    public async Task<List<ChangeModel>> GetAllAsync()
    {
        try
        {
            return await restService.GetAllAsync<ChangeModel>("change");

        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<ChangeUpdateModel> GetByIdAsync(Guid id)
    {
        try
        {
            return await restService.GetByIdAsync<ChangeUpdateModel>($"change/{id}");

        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<List<ChangeModel>> GetEssentialChanges()
    {
        try
        {
            return await restService.GetAllAsync<ChangeModel>("change/essentials");

        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }



    public async Task<ChangeModel> PostAsync(ChangeUpdateModel model)
    {
        try
        {
            return await restService.PostAsync<ChangeModel, ChangeUpdateModel>("change", model);

        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<ChangeUpdateModel> PutAsync(Guid id, ChangeUpdateModel model)
    {
        try
        {
            // The parameter is overwritten with the deserialized response, so on success the
            // caller gets the returned object, not the one passed in.
            model = await restService.PutAsync<ChangeUpdateModel>($"change/{id}", model);
            return model;
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }
}
