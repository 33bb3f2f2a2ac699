/*
 * Reads, creates and updates the time log of an investigation through IRestService under the
 * investigationtimelog route, returning null after logging any exception.
 */
using Comet.Model.InvestigationTimeLog;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

public class InvestigationTimeLogRestService : RestServiceBase, IInvestigationTimeLogRestService, ITransientService
{
    private readonly IRestService restService;

    public InvestigationTimeLogRestService(IRestService restService, ILogger<InvestigationTimeLogRestService> logger) : base(logger)
    {
        this.restService = restService;
    }

    /// <summary>
    /// Returns a single time log, not a list; the investigation id sits where PutAsync puts its id,
    /// so the two routes have the same shape.
    /// </summary>
    public async Task<InvestigationTimeLogModel> GetByInvestigationIdAsync(Guid id)
    {
        try
        {
            return await restService.GetByIdAsync<InvestigationTimeLogModel>($"investigationtimelog/{id}");
        }
        catch (Exception ex)
        {
            LogException(ex, "GetByInvestigationIdAsync");

            return default;
        }
    }
    public async Task<InvestigationTimeLogModel> PostAsync(InvestigationTimeLogUpdateModel model)
    {
        try
        {
            return await restService.PostAsync<InvestigationTimeLogModel, InvestigationTimeLogUpdateModel>("investigationtimelog", model);
        }
        catch (Exception ex)
        {
            LogException(ex, "PostAsync");

            return default;
        }
    }
    /// <summary>
    /// Sends the update model rather than InvestigationTimeLogModel, and reads the response back as
    /// the full model.
    /// </summary>
    public async Task<InvestigationTimeLogModel> PutAsync(Guid id, InvestigationTimeLogUpdateModel model)
    {
        try
        {
            return await restService.PutAsync<InvestigationTimeLogModel>($"investigationtimelog/{id}", model);
        }
        catch (Exception ex)
        {
            LogException(ex, "PutAsync");

            return default;
        }
    }
}
