/*
 * Asynchronous contract for SidChart nodes, fetched singly or per investigation, created, updated
 * by id, and deleted. Create and update both exchange the same SidChartNodeModel.
 */
using Comet.Model.Models.SidChart;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface ISidChartNodeRestService : ITransientService
    {
        Task DeleteAsync(Guid id);
        Task<SidChartNodeModel> GetByIdAsync(Guid id);
        Task<List<SidChartNodeModel>> GetByInvestigationIdAsync(Guid id);
        Task<SidChartNodeModel> PostAsync(SidChartNodeModel model);
        Task<SidChartNodeModel> PutAsync(Guid id, SidChartNodeModel model);
    }
}
