/*
 * Asynchronous contract for SidChart constraints: list them for an investigation, create one, or
 * delete one by id.
 */
using Comet.Model.Models.SidChart;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface ISidChartConstraintRestService : ITransientService
    {
        Task DeleteAsync(Guid id);
        Task<List<SidChartConstraintModel>> GetByInvestigationIdAsync(Guid id);
        Task<SidChartConstraintModel> PostAsync(SidChartConstraintModel model);
    }
}
