/*
 * Links a prompt to a root map entry and carries that entry's code and description for display.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.ExtensionPromptRootCause
{
    public class ExtensionPromptRootCauseModel : IValidatableObject
    {
        public Guid ExtensionPromptRootCauseId { get; set; }

        public Guid ExtensionPromptId { get; set; }

        public Guid RootMapId { get; set; }

        public string RootMapCode { get; set; }

        public string RootMapDescription { get; set; }

        /// <summary>
        /// Returns no errors, even when an identifier is empty.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }
    }
}
