/*
 * Reads and changes root causes through IRestService, with every route built from the
 * investigationrootcause constant. Lookups run by root cause id, by cometFactorId, or by the pair
 * of cometFactorId and root map id. Deletes run by single id, by cometFactorId with root map id,
 * and by category or sub-category. Every method except PutAsync catches exceptions, logs them by
 * method name and returns null or nothing; PutAsync lets exceptions reach its caller.
 */
using Comet.Model.InvestigationRootCause;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;
using InvestigationRootCauseCategoryDisplayModel = Comet.Model.Models.InvestigationRootCause.InvestigationRootCauseCategoryDisplayModel;

namespace Comet.RestServices;

public class InvestigationRootCauseRestService : RestServiceBase, IInvestigationRootCauseRestService, ITransientService
{
    private const string url = "investigationrootcause";
    private readonly IRestService restService;

    public InvestigationRootCauseRestService(IRestService restService, ILogger<InvestigationRootCauseRestService> logger) : base(logger)
    {
        this.restService = restService;
    }

    public async Task DeleteAsync(Guid id)
    {
        try
        {
            await this.restService.DeleteAsync(InvestigationRootCauseRestService.url, id);
        }
        catch (Exception ex)
        {
            LogException(ex, "DeleteAsync");
        }
    }

    /// <summary>
    /// The cometFactorId becomes part of the route and the root map id is passed as DeleteAsync's
    /// id, so the two ids sit in different positions of the request.
    /// </summary>
    public async Task DeleteByRootCause(Guid cometFactorId, Guid rootMapId)
    {
        try
        {
            await this.restService.DeleteAsync($"{InvestigationRootCauseRestService.url}/{cometFactorId}", rootMapId);
        }
        catch (Exception ex)
        {
            LogException(ex, "DeleteByRootCause");
        }
    }

    public async Task<InvestigationRootCauseModel> GetbyRootCauseId(Guid rootCauseId)
    {
        try
        {
            return await this.restService.GetByIdAsync<InvestigationRootCauseModel>($"{InvestigationRootCauseRestService.url}/rootcause/{rootCauseId}");
        }
        catch (Exception ex)
        {
            LogException(ex, "GetbyRootCauseId");

            return default;
        }
    }

    public async Task<List<InvestigationRootCauseModel>> GetByCometFactorId(Guid cometFactorId)
    {
        try
        {
            return await this.restService.GetAllAsync<InvestigationRootCauseModel>($"{InvestigationRootCauseRestService.url}/cometfactor/{cometFactorId}");
        }
        catch (Exception ex)
        {
            LogException(ex, "GetByCometFactorId");

            return default;
        }
    }

    /// <summary>
    /// Fetches the nested lists through GetByIdAsync, so the whole grouped structure comes back as
    /// one object rather than a flat list; the order of both levels is as the server returns it.
    /// </summary>
    public async Task<List<List<InvestigationRootCauseCategoryDisplayModel>>> GetCategorisedRootCauses(Guid cometFactorId)
    {
        try
        {
            return await this.restService.GetByIdAsync<List<List<InvestigationRootCauseCategoryDisplayModel>>>($"{InvestigationRootCauseRestService.url}/categorised/{cometFactorId}");
        }
        catch (Exception ex)
        {
            LogException(ex, "GetCategorisedRootCauses");

            return default;
        }
    }

    /// <summary>
    /// Both ids are in the path, e.g. factor f and root map r give
    /// investigationrootcause/rootcause/f/r; GetbyRootCauseId uses the same rootcause prefix with a
    /// single id segment.
    /// </summary>
    public async Task<InvestigationRootCauseModel> GetInvestigationRootMap(Guid cometFactorId, Guid rootMapId)
    {
        try
        {
            return await this.restService.GetByIdAsync<InvestigationRootCauseModel>($"{InvestigationRootCauseRestService.url}/rootcause/{cometFactorId}/{rootMapId}");
        }
        catch (Exception ex)
        {
            LogException(ex, "GetInvestigationRootMap");

            return default;
        }
    }

    /// <summary>
    /// Posts with a single type argument, so the create model is sent as given and the response is
    /// read as InvestigationRootCauseModel.
    /// </summary>
    public async Task<InvestigationRootCauseModel> PostInvestigationRootMap(InvestigationRootCauseCreateModel model)
    {
        try
        {
            return await this.restService.PostAsync<InvestigationRootCauseModel>(InvestigationRootCauseRestService.url, model);
        }
        catch (Exception ex)
        {
            LogException(ex, "PostInvestigationRootMap");

            return default;
        }
    }

    /// <summary>
    /// Has no try block: any exception from the request reaches the caller instead of being logged
    /// and turned into null, so callers must handle it themselves.
    /// </summary>
    public async Task<InvestigationRootCauseModel> PutAsync(Guid id, InvestigationRootCauseModel model)
    {
        return await restService.PutAsync<InvestigationRootCauseModel>($"{url}/{id}", model);
    }

    /// <summary>
    /// The category text is placed directly in the path and the cometFactorId is passed as the
    /// delete id, e.g. category C with factor f targets investigationrootcause/deletebycategory/C
    /// with f as the id.
    /// </summary>
    public async Task DeleteRootCausesAndActionsByCategory(string category, Guid cometFactorId)
    {
        try
        {
            await this.restService.DeleteAsync($"{InvestigationRootCauseRestService.url}/deletebycategory/{category}", cometFactorId);
        }
        catch (Exception ex)
        {
            LogException(ex, "DeleteRootCausesAndActionsByCategory");
        }
    }

    /// <summary>
    /// Same shape as the category delete, using the deletebysubcategory route.
    /// </summary>
    public async Task DeleteRootCausesAndActionsBySubCategory(string subCategory, Guid cometFactorId)
    {
        try
        {
            await this.restService.DeleteAsync($"{InvestigationRootCauseRestService.url}/deletebysubcategory/{subCategory}", cometFactorId);
        }
        catch (Exception ex)
        {
            LogException(ex, "DeleteRootCausesAndActionsBySubCategory");
        }
    }
}
