/*
 * UI service for audit criteria, offering a refresh call and create, read, update and delete calls
 * alongside the AuditCriterias observable. It also reads and saves the criteria ids selected for
 * an audit.
 */
using Comet.Model.AuditCriteria;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace Comet.Services.Interface
{
    public interface IAuditCriteriaUiService : IUiService
    {
        Task RefreshAuditCriteriasAsync();

        Task<AuditCriteriaUpdateModel> GetAuditCriteriaAsync(Guid id);

        Task PostAuditCriteriaAsync(AuditCriteriaUpdateModel model);

        Task UpdateAuditCriteriaAsync(Guid id, AuditCriteriaUpdateModel model);

        Task DeleteAuditCriteriaAsync(Guid id);

        IObservable<List<AuditCriteriaModel>> AuditCriterias { get; }

        /// <summary>
        /// Returns only the ids selected for the audit, not full criteria models.
        /// </summary>
        Task<List<Guid>> GetAuditCriteriaIds(Guid auditId);

        /// <summary>
        /// Create and update of selections each take an audit id and the full list of chosen
        /// criteria ids.
        /// </summary>
        Task CreateSelectedAuditCriteriaAsync(Guid auditId, List<Guid> selectedAuditCriteriaIds);

        Task UpdateSelectedAuditCriteriaAsync(Guid auditId, List<Guid> selectedAuditCriteriaIds);
    }
}
