/*
 * Reads and writes audits by Guid as a transient REST service. Beyond get, post, put, delete and
 * reset, it covers the archived and deleted lists, a delete toggle, parent checks, report
 * generation as byte arrays, the audit log, lookup by finding Guid and single-field autosave.
 */
using Comet.Model.Audit;
using Comet.Model.AuditLog;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.Models.AutoSaveTextField;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Services.Interfaces;

public interface IAuditRestService : ITransientService
{
    Task<AuditModel> ArchiveAudit(Guid id);
    Task<List<AuditModel>> GetArchivedInvestigations();
    Task<List<AuditModel>> GetDeletedAudits();
    /// <summary>
    /// DeleteAsync returns a bool while ResetAsync returns nothing, so only deletion reports an
    /// outcome to its caller.
    /// </summary>
    Task<bool> DeleteAsync(Guid id);
    Task ResetAsync(Guid id);
    Task<List<AuditModel>> GetAllAsync();
    Task<List<AuditModel>> GetAllDashboardAsync();
    Task<List<AuditGanttModel>> GetAllGanttAsync();
    Task<AuditModel> GetByIdAsync(Guid id);
    Task<AuditModel> PostAsync(AuditModel model);
    Task<AuditModel> PutAsync(Guid id, AuditModel model);
    /// <summary>
    /// The draft flag travels with the audit Guid, and the report comes back as a byte array.
    /// </summary>
    Task<byte[]> GenerateReport(Guid auditId, bool draft);
    Task<bool> CheckIfParent(Guid auditId);
    Task<bool> CheckIfParentCanDelete(Guid auditId);
    Task<AuditModel> GetAuditFromFindingId(Guid id);
    Task<byte[]> GenerateTermsOfReferenceReport(Guid auditId);
    Task<List<AuditLogModel>> GetAuditLogByAuditId(Guid auditId);
    Task<AuditModel> ToggleAuditDeleted(Guid auditId);
    Task<bool> UpdateAuditByFieldAsync(Guid auditId, AutoSaveFieldModel model);
    Task<AuditModel> GetByIdForInvestigationWorkflowAsync(Guid id);
}
