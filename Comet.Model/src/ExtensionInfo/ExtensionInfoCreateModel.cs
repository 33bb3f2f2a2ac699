/*
 * Input naming an extension, stage, info and info item for a new extension info entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.ExtensionInfo
{
    public class ExtensionInfoCreateModel : IValidatableObject
    {
        public Guid ExtensionId { get; set; }

        public string Stage { get; set; }

        public string Info { get; set; }

        public string InfoItem { get; set; }

        /// <summary>
        /// Reports no errors, so nothing here is validated.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }
    }
}
