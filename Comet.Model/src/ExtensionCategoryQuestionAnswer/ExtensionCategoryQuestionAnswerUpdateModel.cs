/*
 * Input for saving notes against a question in an extension investigation; it has no considered
 * flag and no answer identifier.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Resources;

namespace Comet.Model.ExtensionCategoryQuestionAnswer
{
    public class ExtensionCategoryQuestionAnswerUpdateModel : IValidatableObject
    {
        public Guid ExtensionCategoryQuestionId { get; set; }

        public Guid ExtensionInvestigationId { get; set; }

        public string Notes { get; set; }

        /// <summary>
        /// No checks apply; any notes value, including null, passes.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }
    }
}
