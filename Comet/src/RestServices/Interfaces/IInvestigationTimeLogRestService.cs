/*
 * Asynchronous contract for an investigation's time log: fetch it by investigation id, create it,
 * or update it by its own id.
 */
using Comet.Model.InvestigationTimeLog;
using Comet.Shared.Abstractions;
using System;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface IInvestigationTimeLogRestService : ITransientService
    {
        Task<InvestigationTimeLogModel> GetByInvestigationIdAsync(Guid id);
        Task<InvestigationTimeLogModel> PostAsync(InvestigationTimeLogUpdateModel model);
        /// <summary>
        /// Create and update both take the update model and return the full model.
        /// </summary>
        Task<InvestigationTimeLogModel> PutAsync(Guid id, InvestigationTimeLogUpdateModel model);
    }
}
