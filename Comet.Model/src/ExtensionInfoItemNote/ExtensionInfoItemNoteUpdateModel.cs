/*
 * Input for saving note text against an extension info item within an extension investigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Resources;
using Comet.Model.ExtensionInfoItem;

namespace Comet.Model.ExtensionInfoItemNote
{
    public class ExtensionInfoItemNoteUpdateModel : IValidatableObject
    {
        public Guid ExtensionInfoItemId { get; set; }

        public Guid ExtensionInvestigationId { get; set; }

        public string Notes { get; set; }

        /// <summary>
        /// No rules apply, so a null or empty note passes.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }
    }
}
