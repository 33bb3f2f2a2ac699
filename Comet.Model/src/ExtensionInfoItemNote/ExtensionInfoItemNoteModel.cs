/*
 * A note recorded against an extension info item for an extension investigation. It also carries
 * the category name and stage texts, a considered flag and the item itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Comet.Model.ExtensionInfoItem;

namespace Comet.Model.ExtensionInfoItemNote
{
    public class ExtensionInfoItemNoteModel : IValidatableObject
    {
        public Guid ExtensionInfoItemNoteId { get; set; }

        public Guid ExtensionInfoItemId { get; set; }

        public Guid ExtensionInvestigationId { get; set; }

        public string Notes { get; set; }

        public string ExtensionCategoryName { get; set; }

        public string ExtensionCategoryStage { get; set; }

        public string ExtensionCategoryStageDesc { get; set; }

        public bool Considered { get; set; }

        public ExtensionInfoItemModel ExtensionInfoItem { get; set; }

        /// <summary>
        /// Returns no validation errors, so every property is left unchecked.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }
    }
}
