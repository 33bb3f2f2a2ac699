/*
 * One risk-matrix category rating for a case; the severity, potential risk and likelihood ids are
 * nullable, so each can be left unset.
 */
using Comet.Model.RiskMatrixScoreLocation;

namespace Comet.Model.Models.CaseCategoryClassification;

public class CaseCategoryClassificationModel
{
    public Guid CaseId { get; set; }
    public Guid RiskMatrixCategoryId { get; set; }
    public Guid? ActualSeverityRiskMatrixImpactId { get; set; }
    public Guid? PotentialRiskRiskMatrixImpactId { get; set; }
    public Guid? RiskMatrixLikelihoodId { get; set; }
    
    public RiskMatrixScoreLocationModel RiskMatrixScoreLocation { get; set; }
    
}
