/*
 * A prompt belonging to an extension: a category code of at most three characters, prompt text,
 * details, order, creation time and the root map entries linked to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Comet.Model.ExtensionPromptRootCause;

namespace Comet.Model.ExtensionPrompt
{
    public class ExtensionPromptModel : IValidatableObject
    {
        public Guid ExtensionPromptId { get; set; }
        public Guid ExtensionId { get; set; }

        [StringLength(3)]
        public string PromptCategory { get; set; }

        public string Prompt { get; set; }

        public string Details { get; set; }

        public int Order { get; set; }

        public DateTime Created { get; set; }

        public List<ExtensionPromptRootCauseModel> ExtensionPromptRootCauses { get; set; }

        /// <summary>
        /// There are no object-level rules, so the PromptCategory length is the only check.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }
    }
}
