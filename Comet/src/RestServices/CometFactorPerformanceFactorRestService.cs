/*
 * Works on CometFactorPerformanceFactor records on the "cometfactorperformancefactor" route of the
 * shared rest service. A record is looked up by a pair of ids, created from a create model, and
 * updated by its own id from an update model; both writes return the full model. Lookups, creates
 * and updates log a failure and return null. DeleteAsync logs and swallows its failure.
 */
using Comet.Model.CometFactorPerformanceFactor;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

public class CometFactorPerformanceFactorRestService : RestServiceBase, ICometFactorPerformanceFactorRestService, ITransientService
{

    private const string url = "cometfactorperformancefactor";
    private readonly IRestService restService;

    public CometFactorPerformanceFactorRestService(IRestService restService, ILogger<CometFactorPerformanceFactorRestService> logger) 
        : base(logger)
    {
        this.restService = restService;
    }

    public async Task DeleteAsync(Guid id)
    {
        try
        {
            // No signal of a failure reaches the caller.
            await restService.DeleteAsync(url, id);
        }
        catch (Exception ex)
        {
            LogException(ex);
        }
    }

    public async Task<CometFactorPerformanceFactorModel> GetByCfAndPifIds(Guid cfId, Guid pifId)
    {
        try
        {
            // Both ids go into the path in a fixed order, cfId first, as in
            // "cometfactorperformancefactor/get-by-cf-pif/{cfId}/{pifId}"; swapping them queries a
            // different pair.
            return await restService.GetByIdAsync<CometFactorPerformanceFactorModel>($"{url}/get-by-cf-pif/{cfId}/{pifId}");
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<CometFactorPerformanceFactorModel> PostAsync(CometFactorPerformanceFactorCreateModel model)
    {
        try
        {
            return await restService.PostAsync<CometFactorPerformanceFactorModel>(url, model);
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<CometFactorPerformanceFactorModel> PutAsync(Guid id, CometFactorPerformanceFactorUpdateModel model)
    {
        try
        {
            return await restService.PutAsync<CometFactorPerformanceFactorModel>($"{url}/{id}", model);
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

}
