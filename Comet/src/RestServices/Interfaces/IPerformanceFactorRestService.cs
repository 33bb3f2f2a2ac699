/*
 * Declares a single asynchronous call that returns performance factor models as a list.
 */
using Comet.Model.PerformanceFactor;
using Comet.Shared.Abstractions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface IPerformanceFactorRestService : ITransientService
    {
        Task<List<PerformanceFactorModel>> GetAllAsync();
    }
}
