/*
 * Input naming an extension, stage, category and question for a new extension category entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.ExtensionCategory
{
    public class ExtensionCategoryCreateModel : IValidatableObject
    {
        public Guid ExtensionId { get; set; }

        public string Stage { get; set; }

        public string Category { get; set; }

        public string Question { get; set; }

        /// <summary>
        /// Adds no rules of its own; the empty list reports the object as valid.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }
    }
}
