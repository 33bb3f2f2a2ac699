using Comet.Model.RiskMatrix;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Client-side contract for the risk matrix as a whole.
    /// </summary>
    public interface IRiskMatrixAdminUiService : IUiService
    {
        /// <summary>
        /// Current risk matrix model
        /// </summary>
        IObservable<RiskMatrixModel> RiskMatrix { get; }

        /// <summary>
        /// Updates current risk matrix
        /// </summary>
        /// <param name="update"></param>
        /// <returns></returns>
        Task UpdateRiskMatrix(RiskMatrixUpdateModel update);
    }
}
