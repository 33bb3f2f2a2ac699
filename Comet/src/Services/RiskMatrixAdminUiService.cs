/*
 * Sends risk matrix updates to the REST service and publishes the matrix the server returns on a
 * replayed stream. The update is the only place this class pushes a value. So RiskMatrix emits
 * nothing until the first update completes, and later subscribers then get the latest matrix.
 */
using Comet.Model.RiskMatrix;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System.Reactive.Subjects;
using System.Reactive.Linq;

namespace Comet.Services;

/// <summary>
/// Service to interact with admin risk matrix settings
/// </summary>
public class RiskMatrixAdminUiService : IRiskMatrixAdminUiService, IUiService
{
    #region Private Fields

    private readonly IRiskMatrixRestService riskMatrixRestService;
    private readonly ReplaySubject<RiskMatrixModel> riskMatrixSubject = new(1);

    #endregion

    public RiskMatrixAdminUiService(IRiskMatrixRestService riskMatrixRestService)
    {
        this.riskMatrixRestService = riskMatrixRestService;
    }

    #region Observables
    public IObservable<RiskMatrixModel> RiskMatrix => riskMatrixSubject.AsObservable();

    #endregion

    /// <summary>
    /// Update the risk matrix settings
    /// </summary>
    /// <param name="update"></param>
    public async Task UpdateRiskMatrix(RiskMatrixUpdateModel update)
    {
        // If the update throws, nothing is pushed and subscribers keep the previous matrix.
        var riskMatrix = await this.riskMatrixRestService.Update(update.RiskMatrixId, update);
        this.riskMatrixSubject.OnNext(riskMatrix);
    }
}
