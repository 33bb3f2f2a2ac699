using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.AuditFindingType;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Interface for Audit Finding Type Ui Service
    /// </summary>
    public interface IAuditFindingTypeUiService : IUiService
    {
        /// <summary>
        /// Gets  Audit Finding types result
        /// </summary>
        IObservable<List<AuditFindingTypeModel>> FindingTypes { get; }
        /// <summary>
        /// Gets  Audit Finding individual types result
        /// </summary>
        IObservable<AuditFindingTypeUpdateModel> FindingType { get; }
        
        /// <summary>
        /// Load All Finding Types
        /// </summary>
        Task LoadAllFindingTypes();

         /// <summary>
        /// Load the Perticular  Finding Type
        /// </summary>
        Task LoadFindingType(System.Guid auditFindingTypeId);

        /// <summary>
        /// Add the Perticular  Finding Type
        /// </summary>
        /// <param name="findingType"></param>
        /// <returns></returns>
        Task<AuditFindingTypeModel> AddFindingType(AuditFindingTypeUpdateModel findingType);

        /// <summary>
        /// Update the Perticular  Finding Type
        /// </summary>
        /// <param name="auditFindingTypeId"></param>
        /// <param name="findingType"></param>
        /// <returns></returns>
        Task<AuditFindingTypeUpdateModel> UpdateFindingType(System.Guid auditFindingTypeId, AuditFindingTypeUpdateModel findingType);

        /// <summary>
        /// Delete the Perticular  Finding Type
        /// </summary>
        /// <param name="auditFindingTypeId"></param>
        /// <returns></returns>
        Task DeleteFindingType(System.Guid auditFindingTypeId);

    }
}
