/*
 * Manages which users belong to an investigation through IRestService under the investigationuser
 * route. Most methods follow the try, log by method name, return-default pattern. PutAsync clears
 * the attached role and user objects on the model before sending.
 * OverwriteInvestigationMembersAsync sends an investigation's whole member list in one request.
 */
using Comet.Model.InvestigationUser;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

public class InvestigationUserRestService : RestServiceBase, IInvestigationUserRestService, ITransientService
{
    private const string url = "investigationuser";
    private readonly IRestService restService;

    public InvestigationUserRestService(IRestService restService, ILogger<InvestigationUserRestService> logger) : base(logger)
    {
        this.restService = restService;
    }

    public async Task DeleteAsync(Guid id)
    {
        try
        {
            await this.restService.DeleteAsync(InvestigationUserRestService.url, id);
        }
        catch (Exception ex)
        {
            LogException(ex, "DeleteAsync");
        }
    }

    /// <summary>
    /// The list from GetAllAsync is returned as IEnumerable; a failure gives null.
    /// </summary>
    public async Task<IEnumerable<InvestigationUserModel>> GetAllAsync()
    {
        try
        {
            return await this.restService.GetAllAsync<InvestigationUserModel>(InvestigationUserRestService.url);
        }
        catch (Exception ex)
        {
            LogException(ex, "GetAllAsync");

            return default;
        }
    }

    /// <summary>
    /// Unlike the list methods, this reads the record as InvestigationUserUpdateModel rather than
    /// InvestigationUserModel.
    /// </summary>
    public async Task<InvestigationUserUpdateModel> GetByIdAsync(Guid id)
    {
        try
        {
            return await this.restService.GetByIdAsync<InvestigationUserUpdateModel>($"{InvestigationUserRestService.url}/{id}");
        }
        catch (Exception ex)
        {
            LogException(ex, "GetByIdAsync");

            return default;
        }
    }

    public async Task<List<InvestigationUserModel>> GetByInvestigationIdAsync(Guid investigationId)
    {
        try
        {
            return await this.restService.GetAllAsync<InvestigationUserModel>($"{InvestigationUserRestService.url}/byinvestigation/{investigationId}");
        }
        catch (Exception ex)
        {
            LogException(ex, "GetByInvestigationIdAsync");

            return default;
        }
    }

    public async Task<InvestigationUserModel> PostAsync(InvestigationUserCreateModel model)
    {
        try
        {
            return await this.restService.PostAsync<InvestigationUserModel, InvestigationUserCreateModel>(InvestigationUserRestService.url, model);
        }
        catch (Exception ex)
        {
            LogException(ex, "PostAsync");

            return default;
        }
    }

    /// <summary>
    /// Clears InvestigationRole and User on the caller's own object before the request, so the
    /// request carries both as null and the caller sees them as null afterwards, even if the
    /// request then fails.
    /// </summary>
    public async Task<InvestigationUserModel> PutAsync(Guid id, InvestigationUserModel model)
    {
        try
        {
            // Set any unwanted props to NULL
            model.InvestigationRole = null;
            model.User = null;

            // The parameter is reassigned to the server's response, so the returned object is the
            // one the server sent, not the one passed in.
            model = await this.restService.PutAsync<InvestigationUserModel>($"{InvestigationUserRestService.url}/{id}", model);

            return model;
        }
        catch (Exception ex)
        {
            LogException(ex, "PutAsync");

            return default;
        }
    }

    public async Task OverwriteInvestigationMembersAsync(List<InvestigationUserModel> investigationUsers, Guid investigationId)
    {
        try
        {
            // The investigation id travels as a query string parameter rather than a path segment,
            // and the list is the body; the response is typed as one InvestigationUserModel but
            // discarded.
            await this.restService.PostAsync<InvestigationUserModel>($"{InvestigationUserRestService.url}/overwriteInvestigationUsers?investigationId={investigationId}", investigationUsers);
        }
        catch (Exception ex)
        {
            LogException(ex, "OverwriteInvestigationMembersAsync");
        }
    }
}
