/*
 * Asynchronous contract for risk matrix severities, with create, update, delete, two list calls,
 * fetch by id and reordering.
 */
using Comet.Model.RiskMatrixSeverity;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface IRiskMatrixSeverityRestService : ITransientService
    {
        /// <summary>
        /// Create and update give back no model, so callers reload to see the stored severity.
        /// </summary>
        Task CreateRiskMatrixSeverityAsync(RiskMatrixSeverityUpdateModel model);
        Task UpdateRiskMatrixSeverityAsync(Guid id, RiskMatrixSeverityUpdateModel model);
        Task DeleteAsync(Guid id);
        Task<List<RiskMatrixSeverityModel>> GetAll();
        Task<List<RiskMatrixSeverityModel>> GetAllCurrent();
        Task<RiskMatrixSeverityModel> GetByIdAsync(Guid id);
        /// <summary>
        /// Moves one severity to the given order number and returns a severity list.
        /// </summary>
        Task<List<RiskMatrixSeverityModel>> Reorder(Guid id, int order);
    }
}
