/*
 * Editable extension category fields: the owning extension, name, a stage code of up to three
 * characters, and order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.ExtensionCategory
{
    public class ExtensionCategoryUpdateModel : IValidatableObject
    {
        public Guid ExtensionId { get; set; }
        public string Name { get; set; }

        [StringLength(3)]
        public string Stage { get; set; }

        public int Order { get; set; }

        /// <summary>
        /// Yields no errors, so Stage length is the only validated rule.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }
    }
}
