/*
 * Declares the case team calls: adding and removing a member each take a CaseUserModel, and the
 * team is listed by case id.
 */
using Comet.Model.Models.CaseUser;

namespace Comet.RestServices.Interfaces;

public interface ICaseUserRestService
{
    Task AddCaseTeamUserAsync(CaseUserModel model);
    Task<bool> DeleteCaseTeamUserAsync(CaseUserModel model);
    Task<List<CaseUserModel>> GetCaseTeam(Guid caseId);
}
