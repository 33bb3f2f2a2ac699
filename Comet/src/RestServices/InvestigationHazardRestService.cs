/*
 * Links hazards to investigations through the REST API, using the investigationhazard route held
 * in one constant. Each call goes through IRestService inside a try block. On failure it logs by
 * method name; the delete then returns nothing and the other methods return null.
 * UpdateInvestigationHazards sends a whole list of hazard ids for one investigation in a single
 * request rather than changing one link at a time.
 */
using Comet.Model.InvestigationHazard;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

public class InvestigationHazardRestService : RestServiceBase, IInvestigationHazardRestService, ITransientService
{
    private const string url = "investigationhazard";
    private readonly IRestService restService;

    public InvestigationHazardRestService(IRestService restService, ILogger<InvestigationHazardRestService> logger) : base(logger)
    {
        this.restService = restService;
    }

    /// <summary>
    /// Returns no result, so a caller cannot tell a failed delete from a successful one; an
    /// exception is only logged.
    /// </summary>
    public async Task DeleteAsync(Guid id)
    {
        try
        {
            await this.restService.DeleteAsync(InvestigationHazardRestService.url, id);
        }
        catch (Exception ex)
        {
            LogException(ex, "DeleteAsync");
        }
    }

    public async Task<List<InvestigationHazardModel>> GetAllByInvestigationIdAsync(Guid id)
    {
        try
        {
            return await this.restService.GetAllAsync<InvestigationHazardModel>($"{InvestigationHazardRestService.url}/getbyinvestigation/{id}");
        }
        catch (Exception ex)
        {
            LogException(ex, "GetAllByInvestigationIdAsync");

            return default;
        }
    }

    public async Task<InvestigationHazardModel> PostAsync(InvestigationHazardUpdateModel model)
    {
        try
        {
            return await this.restService.PostAsync<InvestigationHazardModel, InvestigationHazardUpdateModel>(InvestigationHazardRestService.url, model);
        }
        catch (Exception ex)
        {
            LogException(ex, "PostAsync");

            return default;
        }
    }

    /// <summary>
    /// The investigation id goes in the path and the hazard ids in the body, e.g. id g with ids [a,
    /// b] posts [a, b] to investigationhazard/updateinvestigationhazards/g; the response is read as
    /// a list of hazard models.
    /// </summary>
    public async Task<List<InvestigationHazardModel>> UpdateInvestigationHazards(Guid id, List<Guid> hazardIds)
    {
        try
        {
            return await this.restService.PostAsync<List<InvestigationHazardModel>, List<Guid>>($"{InvestigationHazardRestService.url}/updateinvestigationhazards/{id}", hazardIds);
        }
        catch (Exception ex)
        {
            LogException(ex, "UpdateInvestigationHazards");

            return default;
        }
    }
}
