/*
 * Links an incident to a risk matrix category and, optionally, to an impact, a potential impact
 * and a likelihood, each by id. Unset optional links stay null.
 */
using Comet.Model.Resources.ValidationMessages;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.IncidentClassification;

public class IncidentClassificationModel
{
    [Key]
    [Required]
    public Guid IncidentClassificationId { get; set; }
    public Guid IncidentId { get; set; }
    public Guid RiskMatrixCategoryId { get; set; }
    public Guid? RiskMatrixImpactId { get; set; }
    public Guid? PotentialRiskMatrixImpactId { get; set; }
    public Guid? RiskMatrixLikelihoodId { get; set; }
}
