/*
 * Manages audit lists and the audit lifecycle. Observables publish the dashboard, archived,
 * deleted and schedule lists plus a text filter. The load methods return bare Tasks, and
 * SetAuditFilter is the only synchronous method. Single-audit calls create, read, update, delete,
 * reset, archive and check parent status by Guid, and the terms of reference report comes back as
 * bytes.
 */
using Comet.Model.Audit;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Services.Interfaces
{
    public interface IAuditUiService : IUiService
    {
        IObservable<List<AuditModel>> AuditsForDashboard { get; }
        IObservable<List<AuditModel>> ArchivedAudits { get; }
        IObservable<List<AuditModel>> DeletedAudits { get; }
        IObservable<List<AuditGanttModel>> AuditsForSchedule { get; }
        IObservable<string> AuditFilter { get; }

        Task<bool> CanParentDeleteAsync(Guid auditId);
        Task<AuditModel> CreateAuditAsync(AuditModel auditModel);
        Task<bool> DeleteAuditAsync(Guid auditId);
        Task ResetAuditAsync(Guid auditId);
        Task<AuditModel> GetByIdAsync(Guid auditId);
        Task<bool> IsParentAsync(Guid auditId);
        Task LoadAuditsForDashboardAsync();
        Task LoadAuditsForSchedule();
        Task<AuditModel> UpdateAuditAsync(AuditModel auditModel);
        Task<byte[]> GenerateTermsOfReferenceReport(Guid auditId);
        Task LoadArchivedAudits();
        Task LoadDeletedAudits();
        Task ArchiveAuditAsync(Guid auditId);
        void SetAuditFilter(string filter);
    }
}
