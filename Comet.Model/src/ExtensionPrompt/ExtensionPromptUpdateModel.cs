/*
 * Editable prompt fields and the prompt's linked root causes. Unlike the prompt model,
 * PromptCategory has no length limit here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Comet.Model.ExtensionPromptRootCause;

namespace Comet.Model.ExtensionPrompt
{
    public class ExtensionPromptUpdateModel : IValidatableObject
    {
        public Guid ExtensionId { get; set; }

        public string PromptCategory { get; set; }

        public string Prompt { get; set; }

        public string Details { get; set; }

        public List<ExtensionPromptRootCauseModel> ExtensionPromptRootCauses { get; set; }

        /// <summary>
        /// Reports no errors, so every field passes as given.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }
    }
}
