using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.AuditType;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Interface Of Audit Type Ui service
    /// </summary>
    public interface IAuditTypeUiService : IUiService
    {
        /// <summary>
        /// Gets AssuranceTypes Value
        /// </summary>
        IObservable<List<AuditTypeModel>> AssuranceTypes { get; }

        /// <summary>
        /// Loads AssuranceTypes
        /// </summary>
        Task LoadAssuranceTypes();

        /// <summary>
        /// Gets AssuranceTypes
        /// </summary>
        /// <param name="assuranceTypeId"></param>
        /// <returns></returns>
        Task<AuditTypeModel> GetAssuranceType(Guid assuranceTypeId);

        /// <summary>
        /// Creates AssuranceTypes
        /// </summary>
        /// <param name="createModel"></param>
        /// <returns></returns>
        Task CreateAssuranceType(AuditTypeModel createModel);

        /// <summary>
        /// Updates AssuranceTypes
        /// </summary>
        /// <param name="auditTypeId"></param>
        /// <param name="updateModel"></param>
        /// <returns></returns>
        Task UpdateAuditType(Guid auditTypeId, AuditTypeModel updateModel);

        /// <summary>
        /// Deletes AssuranceTypes
        /// </summary>
        /// <param name="auditTypeId"></param>
        /// <returns></returns>
        Task DeleteAuditType(Guid auditTypeId);
    }
}
