/*
 * Gathers what a risk matrix view reads from four REST services: current likelihoods, current
 * severities, all scores and the matrix itself. It also provides one update of the matrix. Unlike
 * the score and severity UI services, it holds no state and no observable streams. Each method
 * makes one server call and hands the result back, so repeated calls fetch again. Callers that
 * need to relate scores to likelihoods and severities must combine the separate lists themselves.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.RiskMatrix;
using Comet.Model.RiskMatrixLikelihood;
using Comet.Model.RiskMatrixScore;
using Comet.Model.RiskMatrixSeverity;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Services;

public class RiskMatrixUiService : IRiskMatrixUiService, IUiService
{
    private readonly IRiskMatrixScoreRestService riskMatrixScoreRestService;
    private readonly IRiskMatrixLikelihoodRestService riskMatrixLikelihoodRestService;
    private readonly IRiskMatrixSeverityRestService riskMatrixSeverityRestService;
    
    private readonly IRiskMatrixRestService riskMatrixRestService;

    public RiskMatrixUiService(IRiskMatrixScoreRestService riskMatrixScoreRestService, IRiskMatrixLikelihoodRestService riskMatrixLikelihoodRestService, IRiskMatrixSeverityRestService riskMatrixSeverityRestService, IRiskMatrixRestService riskMatrixRestService)
    {
        this.riskMatrixScoreRestService = riskMatrixScoreRestService;
        this.riskMatrixLikelihoodRestService = riskMatrixLikelihoodRestService;
        this.riskMatrixSeverityRestService = riskMatrixSeverityRestService;
        this.riskMatrixRestService = riskMatrixRestService;
    }

    /// <summary>
    /// Asks only for current likelihoods, matching the severity call below. Scores come from
    /// GetAllAsync with no such filter.
    /// </summary>
    public async Task<List<RiskMatrixLikelihoodModel>> GetRiskMatrixLikelihoods()
    {
        return await riskMatrixLikelihoodRestService.GetAllCurrent();
    }

    public async Task<List<RiskMatrixSeverityModel>> GetRiskMatrixSeverities()
    {
        return await riskMatrixSeverityRestService.GetAllCurrent();
    }

    public async Task<List<RiskMatrixScoreModel>> GetRiskMatrixScores()
    {
        return await riskMatrixScoreRestService.GetAllAsync();
    }

    public async Task<RiskMatrixModel> GetRiskMatrix()
    {
        return await riskMatrixRestService.Get();
    }

    /// <summary>
    /// Returns the model that the update call yields, so a caller can use it without calling
    /// GetRiskMatrix again.
    /// </summary>
    public async Task<RiskMatrixModel> UpdateRiskMatrix(Guid riskMatrixId, RiskMatrixUpdateModel model)
    {
        return await riskMatrixRestService.Update(riskMatrixId, model);
    }
}
