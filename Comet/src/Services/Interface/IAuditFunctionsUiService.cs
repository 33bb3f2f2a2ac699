using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.AuditFunction;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Interface of Audit Functions Ui Service
    /// </summary>
    public interface IAuditFunctionsUiService : IUiService
    {
        /// <summary>
        /// Gets Audit Function Values
        /// </summary>
        IObservable<IEnumerable<AuditFunctionModel>> AuditFunctions { get; }

        /// <summary>
        /// Load Audit functions
        /// </summary>
        Task LoadAuditFunctionsAsync();

        /// <summary>
        /// Gets Audit Function By Id
        /// </summary>
        /// <param name="auditFunctionId"></param>
        /// <returns></returns>
        Task<AuditFunctionUpdateModel> GetAuditFunctionById(Guid auditFunctionId);

        /// <summary>
        /// Creates Audit Function 
        /// </summary>
        /// <param name="createModel"></param>
        /// <returns></returns>
        Task CreateAuditFunctionAsync(AuditFunctionUpdateModel createModel);

        /// <summary>
        /// Updates Audit Function
        /// </summary>
        /// <param name="AuditfucntionId"></param>
        /// <param name="updateModel"></param>
        /// <returns></returns>
        Task UpdateAuditFunctionAsync(Guid AuditfucntionId, AuditFunctionUpdateModel updateModel);

        /// <summary>
        /// Deletes Audit Function
        /// </summary>
        /// <param name="auditFunctionId"></param>
        /// <returns></returns>
        Task DeleteAuditfunctionAsync(Guid auditFunctionId);
    }
}
