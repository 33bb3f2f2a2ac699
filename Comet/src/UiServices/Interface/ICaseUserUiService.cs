using Comet.Model.Models.CaseUser;
using Comet.Model.User;
using Comet.Shared.Abstractions;

namespace Comet.UiServices.Interface;

/// <summary>
/// The team of a case: LoadCaseTeam publishes it, adding and removing a member publish it again.
/// </summary>
public interface ICaseUserUiService : IUiService
{
    IObservable<List<CaseUserModel>> CaseTeam { get; }

    /// <summary>
    /// The users who may join the case's team.
    /// </summary>
    Task<List<UserModel>> GetCaseUsers(Guid caseId);

    Task LoadCaseTeam(Guid caseId);

    Task AddCaseTeamUserAsync(Guid caseId, Guid userId);

    Task<bool> DeleteCaseTeamUserAsync(Guid caseId, Guid userId);
}
