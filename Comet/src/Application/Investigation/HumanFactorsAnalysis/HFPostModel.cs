/*
 * Holds the failure stage decision-logic text; the field is required, and its error message comes
 * from a validation resource.
 */
using System.ComponentModel.DataAnnotations;
using Comet.Model.Resources.ValidationMessages;

namespace Comet.Application.Investigation.HumanFactorsAnalysis
{
    public class HFPostModel
    {
        [Required(ErrorMessageResourceName = "RequiredErrorFailureStageDecisionLogic", ErrorMessageResourceType = typeof(ValidationMessages))]
        public string FailureStageDecisionLogic { get; set; }
    }
}
