/*
 * Declares reads of the risk matrix and of its likelihood, severity and score lists, plus an
 * update of one matrix by id that returns the updated matrix model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.RiskMatrix;
using Comet.Model.RiskMatrixLikelihood;
using Comet.Model.RiskMatrixScore;
using Comet.Model.RiskMatrixSeverity;

namespace Comet.Services.Interface;

public interface IRiskMatrixUiService
{
    Task<List<RiskMatrixLikelihoodModel>> GetRiskMatrixLikelihoods();
    Task<List<RiskMatrixSeverityModel>> GetRiskMatrixSeverities();
    Task<List<RiskMatrixScoreModel>> GetRiskMatrixScores();
    Task<RiskMatrixModel> GetRiskMatrix();
    Task<RiskMatrixModel> UpdateRiskMatrix(Guid riskMatrixId, RiskMatrixUpdateModel model);
}
