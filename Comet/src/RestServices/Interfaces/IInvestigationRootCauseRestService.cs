/*
 * Declares the asynchronous contract for investigation root-cause records. Records are addressed
 * by their own id, by a factor id alone, or by a factor id paired with a root-map id. Every member
 * returns a Task, so callers must await each call before using its result.
 */
using Comet.Model.InvestigationRootCause;
using Comet.Model.Models.InvestigationRootCause;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface IInvestigationRootCauseRestService : ITransientService
    {
        Task<InvestigationRootCauseModel> GetbyRootCauseId(Guid rootCauseId);
        Task<InvestigationRootCauseModel> GetInvestigationRootMap(Guid cometFactorId, Guid rootMapId);
        Task<List<InvestigationRootCauseModel>> GetByCometFactorId(Guid cometFactorId);
        Task<InvestigationRootCauseModel> PutAsync(Guid id, InvestigationRootCauseModel model);
        Task DeleteAsync(Guid rootCauseId);
        Task<InvestigationRootCauseModel> PostInvestigationRootMap(InvestigationRootCauseCreateModel model);
        Task DeleteByRootCause(Guid cometFactorId, Guid RootMapId);
        /// <summary>
        /// Returns a nested list in which each inner list is one group of display models, so
        /// callers walk two levels.
        /// </summary>
        Task<List<List<InvestigationRootCauseCategoryDisplayModel>>> GetCategorisedRootCauses(Guid cometFactorId);
        /// <summary>
        /// The category is matched as a plain string together with the factor id, and the task
        /// carries no result.
        /// </summary>
        Task DeleteRootCausesAndActionsByCategory(string category, Guid cometFactorId);
        Task DeleteRootCausesAndActionsBySubCategory(string subCategory, Guid cometFactorId);
    }
}
