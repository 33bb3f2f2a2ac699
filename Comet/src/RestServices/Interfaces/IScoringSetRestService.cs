/*
 * Asynchronous contract for scoring sets, with list, fetch, create, update and delete calls. Its
 * reads and writes exchange ScoringSetModel.
 */
using Comet.Model.ScoringSet;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface IScoringSetRestService : ITransientService
    {
        Task<List<ScoringSetModel>> GetAllAsync();

        Task<ScoringSetModel> GetByIdAsync(Guid id);

        Task<ScoringSetModel> PostAsync(ScoringSetModel model);

        Task<ScoringSetModel> PutAsync(Guid id, ScoringSetModel model);

        Task DeleteAsync(Guid id);
    }
}
