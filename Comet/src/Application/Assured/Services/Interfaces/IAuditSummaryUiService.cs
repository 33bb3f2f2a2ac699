/*
 * Fetches current scores for a scoring set Guid, saves an audit with or without a bool validation
 * result, closes or reopens an audit, and autosaves a single field by audit Guid.
 */
using Comet.Model.Audit;
using Comet.Model.Models.AutoSaveTextField;
using Comet.Model.ScoringSet;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Services.Interfaces
{
    public interface IAuditSummaryUiService : IUiService
    {
        Task<List<ScoreModel>> GetCurrentScoresForAudit(Guid auditScoringSetId);
        Task SaveAuditAsync(AuditModel audit);
        Task<bool> SaveAndValidateAsync(AuditModel audit);
        Task UpdateAndCloseAudit(AuditModel audit);
        Task ReOpenAudit(AuditModel audit);
        Task<bool> UpdateAuditByFieldAsync(Guid auditId, AutoSaveFieldModel model);
    }
}
