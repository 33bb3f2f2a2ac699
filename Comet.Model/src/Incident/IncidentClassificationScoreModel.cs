/*
 * Holds an incident's severity, potential severity, likelihood and risk score as nullable ids
 * paired with their text, plus the score's colour and category. Nothing is derived here.
 */
namespace Comet.Model.Incident;

public class IncidentClassificationScoreModel
{
    public Guid? RiskMatrixSeverityId { get; set; }
    public string Severity { get; set; }
    public Guid? PotentialRiskMatrixSeverityId { get; set; }
    public string PotentialSeverity { get; set; }
    public Guid? RiskMatrixLikelihoodId { get; set; }
    public string Likelihood { get; set; }
    public Guid? RiskMatrixScoreId { get; set; }
    public string Risk{ get; set; }
    public string RiskScoreColour { get; set; }
    public string RiskCategory { get; set; }
}
