/*
 * Declares audit team member calls. A team is created or updated for an audit from a list of user
 * ids, and members can also be read, edited and deleted one at a time.
 */
using Comet.Model.Models.AuditTeamMember;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces;

public interface IAuditTeamMemberRestService : ITransientService
{
   Task<List<AuditTeamMemberModel>> GetAllAsync();

   Task<AuditTeamMemberModel> GetByIdAsync(Guid id);

   Task CreateAuditTeamAsync(Guid auditId, List<Guid> auditTeamUserIds);

   Task<AuditTeamMemberModel> PutAsync(Guid id, AuditTeamMemberModel model);

   Task DeleteAsync(Guid id);

   Task<List<AuditTeamMemberModel>> GetAuditTeamMemberByAuditIdAsync(Guid auditId);

   Task UpdateAuditTeamAsync(Guid auditId, List<Guid> newAuditTeamUserIds);
}
