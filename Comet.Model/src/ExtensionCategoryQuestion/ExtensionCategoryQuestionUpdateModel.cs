/*
 * Editable question fields: the category it belongs to, the text, the five type flags and its
 * order. Answer data is not part of it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.ExtensionCategoryQuestion
{
    public class ExtensionCategoryQuestionUpdateModel : IValidatableObject
    {
        public Guid ExtensionCategoryId { get; set; }

        public string Question { get; set; }

        public bool IsBarrier { get; set; }

        public bool IsChange { get; set; }

        public bool IsHumanFactor { get; set; }
        public bool IsEvent { get; set; }
        public bool IsData { get; set; }

        public int Order { get; set; }

        /// <summary>
        /// Contributes no validation errors.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }
    }
}
