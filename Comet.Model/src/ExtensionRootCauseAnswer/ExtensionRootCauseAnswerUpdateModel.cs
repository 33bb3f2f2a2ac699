/*
 * Input for setting an answer that names only the root map entry and the extension investigation
 * by id. Validate accepts every instance.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.ExtensionRootCauseAnswer;

public class ExtensionRootCauseAnswerUpdateModel: IValidatableObject
{
    public Guid RootMapId { get; set; }
    public Guid ExtensionInvestigationId { get; set; }
    public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
    {
        return new List<ValidationResult>();
    }
}
