using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.Models.AuditTeamMember;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Interface For Audit Team Member Ui Service
    /// </summary>
    public interface IAuditTeamMemberUiService : IUiService
    {
        /// <summary>
        /// Create Audit Team
        /// </summary>
        /// <param name="auditId"></param>
        /// <param name="AuditTeamUserIds"></param>
        /// <returns></returns>
        Task CreateAuditTeam(Guid auditId, List<Guid> AuditTeamUserIds);

        /// <summary>
        /// Update Audit Team
        /// </summary>
        /// <param name="auditId"></param>
        /// <param name="newAuditTeamUserIds"></param>
        /// <returns></returns>
        Task UpdateAuditTeam(Guid auditId, List<Guid> newAuditTeamUserIds);

        /// <summary>
        /// Gets Team By Audit Id
        /// </summary>
        /// <param name="auditId"></param>
        /// <returns></returns>
        Task<List<AuditTeamMemberModel>> GetTeamByAuditId(Guid auditId);

        /// <summary>
        /// Gets Team Member Ids
        /// </summary>
        /// <param name="auditId"></param>
        /// <returns></returns>
        Task<List<Guid>> GetTeamMemberIds(Guid auditId);
    }
}
