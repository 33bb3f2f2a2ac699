/*
 * Keeps the team of the current case in a one-slot replay subject exposed as CaseTeam. Adding or
 * removing a member calls the rest service and then reloads the whole team for that case, so
 * subscribers always receive the server's list rather than a locally edited copy. Loading a
 * different case id replaces what every subscriber sees. GetCaseUsers is a plain pass-through to
 * the user service.
 */
using Comet.Model.Models.CaseUser;
using Comet.Model.User;
using Comet.RestServices.Interfaces;
using Comet.UiServices.Interface;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Comet.Services;

/// <summary>
/// Holds the team of one case at a time; every change reloads it from the server.
/// </summary>
public class CaseUserUiService : ICaseUserUiService
{
    private readonly ICaseUserRestService caseUserRestService;
    private readonly IUserRestService userRestService;
    /// <summary>
    /// Holds only the latest team; late subscribers get it at once, and nothing is emitted before
    /// the first load.
    /// </summary>
    private readonly ReplaySubject<List<CaseUserModel>> caseTeam = new(1);

    public CaseUserUiService(ICaseUserRestService caseUserRestService, IUserRestService userRestService)
    {
        this.caseUserRestService = caseUserRestService;
        this.userRestService = userRestService;
    }

    public IObservable<List<CaseUserModel>> CaseTeam => caseTeam.AsObservable();

    public async Task<List<UserModel>> GetCaseUsers(Guid caseId)
    {
        return await userRestService.GetCaseUsers(caseId);
    }

    public async Task LoadCaseTeam(Guid caseId)
    {
        // Any value the rest call returns is pushed as it is to all current and later subscribers.
        caseTeam.OnNext(await caseUserRestService.GetCaseTeam(caseId));
    }

    public async Task AddCaseTeamUserAsync(Guid caseId, Guid userId)
    {
        // The two ids are wrapped into a new CaseUserModel because the rest service takes the
        // pairing as one object.
        await caseUserRestService.AddCaseTeamUserAsync(new CaseUserModel { CaseId = caseId, UserId = userId });
        // The reload runs only after the add completes, so the emitted team already contains the
        // new member.
        await LoadCaseTeam(caseId);
    }

    public async Task<bool> DeleteCaseTeamUserAsync(Guid caseId, Guid userId)
    {
        var deleted = await caseUserRestService.DeleteCaseTeamUserAsync(new CaseUserModel { CaseId = caseId, UserId = userId });
        // The team is reloaded whether or not the delete succeeded, and the delete result is
        // returned only after the reload finishes.
        await LoadCaseTeam(caseId);
        return deleted;
    }
}
