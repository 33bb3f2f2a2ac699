/*
 * Pairs a prompt identifier with a new order value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.ExtensionPrompt
{
    public class ExtensionPromptOrderUpdateModel : IValidatableObject
    {
        public Guid ExtensionPromptId { get; set; }

        public int Order { get; set; }

        /// <summary>
        /// Returns no errors, so any order value passes, including a negative one.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }
    }
}
