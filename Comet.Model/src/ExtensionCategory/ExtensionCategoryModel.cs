/*
 * A single extension category: identifiers, name, a stage code of up to three characters and its
 * position in the order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.ExtensionCategory
{
    public class ExtensionCategoryModel : IValidatableObject
    {
        public Guid ExtensionCategoryId { get; set; }

        public Guid ExtensionId { get; set; }

        public string Name { get; set; }

        [StringLength(3)]
        public string Stage { get; set; }

        public int Order { get; set; }

        /// <summary>
        /// There are no object-level rules; the empty result leaves the Stage length limit as the
        /// only check.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }
    }
}
