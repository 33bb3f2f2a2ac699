/*
 * Reads the audit log entries of one action by its id and posts one new entry.
 */
using Comet.Model.AuditLog;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interfaces
{
    public interface IActionAuditLogRestService : ITransientService
    {
        Task<List<AuditLogModel>> GetByActionIdAsync(Guid actionEntityId);
        Task<AuditLogModel> PostAsync(AuditLogModel model);
    }
}
