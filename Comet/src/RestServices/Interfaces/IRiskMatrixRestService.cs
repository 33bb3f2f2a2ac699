/*
 * Asynchronous contract for the risk matrix itself: fetch it without an id, update it by id, and
 * get a bool from validation.
 */
using Comet.Model.RiskMatrix;
using Comet.Shared.Abstractions;
using System;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface IRiskMatrixRestService : ITransientService
    {
        Task<RiskMatrixModel> Get();
        Task<RiskMatrixModel> Update(Guid riskMatrixId, RiskMatrixUpdateModel model);
        Task<bool> Validate();
    }
}
