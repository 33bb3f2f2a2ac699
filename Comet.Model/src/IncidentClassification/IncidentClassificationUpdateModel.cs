/*
 * Holds the same links as IncidentClassificationModel but without the classification's own key.
 */
using Comet.Model.Resources.ValidationMessages;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.IncidentClassification;

public class IncidentClassificationUpdateModel
{
    public Guid IncidentId { get; set; }
    public Guid RiskMatrixCategoryId { get; set; }
    public Guid? RiskMatrixImpactId { get; set; }
    public Guid? PotentialRiskMatrixImpactId { get; set; }
    public Guid? RiskMatrixLikelihoodId { get; set; }
}
