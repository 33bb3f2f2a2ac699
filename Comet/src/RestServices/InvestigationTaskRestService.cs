/*
 * Handles investigation tasks over REST under the investigationtask route: create, update,
 * complete, delete, list per investigation, and two dashboard queries that take request models.
 * Each call is one IRestService request inside a try block. The create, update, complete, delete
 * and list methods log failures by method name before returning null or nothing. The dashboard
 * methods return null without logging anything.
 */
using Comet.Model.InvestigationTask;
using Comet.Model.Models.Paging;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

public class InvestigationTaskRestService : RestServiceBase, IInvestigationTaskRestService, ITransientService
{
    private const string url = "investigationtask";
    private readonly IRestService restService;

    public InvestigationTaskRestService(IRestService restService, ILogger<InvestigationTaskRestService> logger) : base(logger)
    {
        this.restService = restService;
    }

    /// <summary>
    /// Completion is a PUT of the full model to the complete sub-route, separate from the plain
    /// update at investigationtask/{id}.
    /// </summary>
    public async Task<InvestigationTaskModel> CompleteAsync(Guid id, InvestigationTaskModel model)
    {
        try
        {
            return await restService.PutAsync<InvestigationTaskModel>($"{url}/complete/{id}", model);
        }
        catch (Exception ex)
        {
            LogException(ex, "CompleteAsync");

            return default;
        }
    }

    /// <summary>
    /// Returns nothing, so a failed delete is visible only in the log.
    /// </summary>
    public async Task DeleteAsync(Guid id)
    {
        try
        {
            await this.restService.DeleteAsync(InvestigationTaskRestService.url, id);
        }
        catch (Exception ex)
        {
            LogException(ex, "DeleteAsync");
        }
    }

    public async Task<List<InvestigationTaskModel>> GetAllByInvestigationIdAsync(Guid id)
    {
        try
        {
            return await this.restService.GetAllAsync<InvestigationTaskModel>($"{InvestigationTaskRestService.url}/getbyinvestigation/{id}");
        }
        catch (Exception ex)
        {
            LogException(ex, "GetAllByInvestigationIdAsync");

            return default;
        }
    }

    /// <summary>
    /// The paging request travels in a POST body rather than in query parameters; the catch block
    /// discards the exception without logging, so a null result is the only sign of failure.
    /// </summary>
    public async Task<PagedModel<InvestigationTaskTableRowModel>> GetForDashboardAsync(PagedRequestModel request)
    {
        try
        {
            return await restService.PostAsync<PagedModel<InvestigationTaskTableRowModel>>($"{url}/dashboard", request);
        }
        catch (Exception)
        {
            return default;
        }
    }

    /// <summary>
    /// Posts a field request to the dashboard/fields route and returns plain rows rather than a
    /// paged model; failure handling matches GetForDashboardAsync.
    /// </summary>
    public async Task<List<InvestigationTaskTableRowModel>> GetFieldsForDashboardAsync(FieldRequestModel request)
    {
        try
        {
            return await restService.PostAsync<List<InvestigationTaskTableRowModel>>($"{url}/dashboard/fields", request);
        }
        catch (Exception)
        {
            return default;
        }
    }

    public async Task<InvestigationTaskModel> PostAsync(InvestigationTaskUpdateModel model)
    {
        try
        {
            return await this.restService.PostAsync<InvestigationTaskModel, InvestigationTaskUpdateModel>(InvestigationTaskRestService.url, model);
        }
        catch (Exception ex)
        {
            LogException(ex, "PostAsync");

            return default;
        }
    }

    public async Task<InvestigationTaskModel> PutAsync(Guid id, InvestigationTaskModel model)
    {
        try
        {
            return await this.restService.PutAsync<InvestigationTaskModel>($"{InvestigationTaskRestService.url}/{id}", model);
        }
        catch (Exception ex)
        {
            LogException(ex, "PutAsync");

            return default;
        }
    }
}
