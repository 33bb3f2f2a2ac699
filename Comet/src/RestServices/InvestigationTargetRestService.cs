/*
 * Reads and replaces the targets recorded for an investigation through IRestService under the
 * investigationtarget route. Both methods log any exception by method name and return null instead
 * of throwing.
 */
using Comet.Model.InvestigationTarget;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

public class InvestigationTargetRestService : RestServiceBase, IInvestigationTargetRestService, ITransientService
{
    private const string url = "investigationtarget";
    private readonly IRestService restService;

    public InvestigationTargetRestService(IRestService restService, ILogger<InvestigationTargetRestService> logger) : base(logger)
    {
        this.restService = restService;
    }

    public async Task<List<InvestigationTargetModel>> GetAllByInvestigationIdAsync(Guid id)
    {
        try
        {
            return await this.restService.GetAllAsync<InvestigationTargetModel>($"{InvestigationTargetRestService.url}/getbyinvestigation/{id}");
        }
        catch (Exception ex)
        {
            LogException(ex, "GetAllByInvestigationIdAsync");

            return default;
        }

    }

    /// <summary>
    /// Targets are sent as plain strings in the body, with the investigation id in the path, e.g.
    /// id g posts to investigationtarget/updateinvestigationtargets/g; the response is read back as
    /// a list of target models.
    /// </summary>
    public async Task<List<InvestigationTargetModel>> UpdateInvestigationTargets(Guid id, List<string> targets)
    {
        try
        {
            return await this.restService.PostAsync<List<InvestigationTargetModel>, List<string>>($"{InvestigationTargetRestService.url}/updateinvestigationtargets/{id}", targets);
        }
        catch (Exception ex)
        {
            LogException(ex, "UpdateInvestigationTargets");

            return default;
        }
    }
}
