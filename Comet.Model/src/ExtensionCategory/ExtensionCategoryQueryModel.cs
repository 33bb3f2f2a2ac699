/*
 * Filters extension categories by extension and stage; the stage is at most three characters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.ExtensionCategory
{
    public class ExtensionCategoryQueryModel : IValidatableObject
    {
        public Guid ExtensionId { get; set; }

        [StringLength(3)]
        public string Stage { get; set; }

        /// <summary>
        /// Always reports no errors.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }
    }
}
