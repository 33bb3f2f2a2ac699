/*
 * Manages the team of users on a case through the shared rest service: adding or removing a member
 * by posting a CaseUserModel, and listing a case's team. Add and delete use the fixed routes
 * "caseUser/add" and "caseUser/delete"; only GetCaseTeam uses the url field. All three log
 * failures. After that, add reports nothing, delete returns false and the team read returns null.
 */
using Comet.Model.Models.CaseUser;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

public class CaseUserRestService : RestServiceBase, ICaseUserRestService, ITransientService
{
    private readonly IRestService restService;
    private const string url = "caseUser";

    public CaseUserRestService(IRestService restService, ILogger<CaseUserRestService> logger) : base(logger)
    {
        this.restService = restService;
    }

    public async Task AddCaseTeamUserAsync(CaseUserModel model)
    {
        try
        {
            await restService.PostAsync($"caseUser/add", model, true);
        }
        catch (Exception ex)
        {
            LogException(ex);
        }
    }
    public async Task<bool> DeleteCaseTeamUserAsync(CaseUserModel model)
    {
        try
        {
            return await restService.PostAsync($"caseUser/delete", model, true);
           
        }
        catch (Exception ex)
        {
            LogException(ex);
            return false;
        }
    }

    public async Task<List<CaseUserModel>> GetCaseTeam(Guid caseId)
    {
        try
        {
            return await restService.GetAllAsync<CaseUserModel>($"{url}/{caseId}");
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }
}
