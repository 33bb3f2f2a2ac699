/*
 * Reads and updates the category classifications of a case through the
 * "casecategoryclassification" routes of the shared rest service. The list read is keyed by case
 * id under "bycase". Both updates send the whole classification model in a PUT keyed by case id,
 * one to the plain route and one to "clearpotentialrisk". Every failure is logged and turned into
 * a null result.
 */
using Comet.Model.Models.CaseCategoryClassification;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;


namespace Comet.RestServices;

public class CaseClassificationRestService : RestServiceBase, ICaseCategoryClassificationRestService, ITransientService
{
    private readonly IRestService restService;
    private const string url = "casecategoryclassification";

    public CaseClassificationRestService(IRestService restService, ILogger<CaseRestService> logger) : base(logger)
    {
        this.restService = restService;
    }

    public async Task<List<CaseCategoryClassificationModel>> GetCaseCategoryClassifications(Guid caseId)
    {
        try
        {
            return await restService.GetAllAsync<CaseCategoryClassificationModel>($"{url}/bycase/{caseId}");
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<CaseCategoryClassificationModel> UpdateCaseCategoryClassification(Guid caseId, CaseCategoryClassificationModel classificationModel)
    {
        try
        {
            return await restService.PutAsync<CaseCategoryClassificationModel>($"{url}/{caseId}", classificationModel);
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<CaseCategoryClassificationModel> ClearCaseCategoryPotentialRisk(Guid caseId, CaseCategoryClassificationModel classificationModel)
    {
        try
        {
            // Differs from UpdateCaseCategoryClassification only in the route segment; callers
            // should use the returned model, which is null if the call failed.
            return await restService.PutAsync<CaseCategoryClassificationModel>($"{url}/clearpotentialrisk/{caseId}", classificationModel);
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

}
